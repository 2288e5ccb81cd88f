/*
 * The members the other five pieces use and none of them defines. Several are other names of
 * fields declared in ComStateStore.cs, and are joined to them: the storage mode is Usage, the
 * validation cache is State, the resource assembly is AssemblyCache, the hardware override is
 * AssemblyIdentity and the payload is PayloadBlob. Clock is the trial usage record (RequestBuilder)
 * kept in primaryLink. The record's bytes are kept in the default value of the store's registry
 * key. SendRequest asks the licence server at Notes (BaseUrl); no address is set, so every request
 * fails and each caller falls back to its own default.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

namespace App.Reporting
{
    public partial class ComStateStore
    {
        /// <summary>
        /// Length of a licence key as text.
        /// </summary>
        internal const int KeyLength = 24;

        internal object ApplicationID;
        internal DateTime NotifyDate;
        internal object LockFlags;
        internal string OwnerId;
        internal object LicenseFlags;
        internal object ForceRefreshHandler;
        internal object InstanceRefreshHandler;
        internal object RegistryCachedObject;
        internal object LegacyUpgradeSerialHandler;
        internal object SerialUpdateInstaller;
        internal object SerialInstanceHash;
        internal object FullSerialCountHandler;
        internal object SerialHashCrypto;
        private string m_SaveActivationData;
        private string m_SaveActivationPath;
        private string m_SaveActivationRegistryPath;
        internal bool m_LicenseEditionEnabled;
        internal int m_OverrideMode;

        internal byte[] Payload
        {
            get { return PayloadBlob; }
            set { PayloadBlob = value; }
        }

        internal AssemblyName HardwareIDOverride
        {
            get { return AssemblyIdentity; }
            set { AssemblyIdentity = value; }
        }

        private ConnectionState m_SaveActivationStorageMode
        {
            get { return Usage; }
            set { Usage = value; }
        }

        private LogLevel m_LogLevel
        {
            get { return State; }
            set { State = value; }
        }

        private Assembly m_ResourceAssembly
        {
            get { return AssemblyCache; }
            set { AssemblyCache = value; }
        }

        /// <summary>
        /// The trial usage record, read from the store on first use.
        /// </summary>
        internal RequestBuilder Clock
        {
            get
            {
                if (primaryLink == null)
                {
                    primaryLink = new RequestBuilder(this);
                }
                return primaryLink;
            }
        }

        /// <summary>
        /// Whether the licence record passed its check.
        /// </summary>
        public bool OperationSuccesFull
        {
            get { return ValidateLicense(); }
        }

        /// <summary>
        /// Stores that keep their record (file or registry) save it whole; a resource cannot be
        /// written.
        /// </summary>
        internal bool IsPersistent
        {
            get { return Storage != ConnectionState.Failed; }
        }

        /// <summary>
        /// The whole record as text.
        /// </summary>
        internal string EncodeState()
        {
            return ByteHelper.BytesToString(Serialize());
        }

        /// <summary>
        /// Registers a receiver serial with the licence server: Pending when a licence came back to
        /// be written to the receiver, Failed otherwise.
        /// </summary>
        public ResultStatus Fetch(string serial)
        {
            return TryReadToken(serial, null) ? ResultStatus.Pending : ResultStatus.Failed;
        }

        private void OnChanged()
        {
            OnChanged(false);
        }

        private void OnChanged(bool copied)
        {
            EventHandler handler = stateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnSerialHandleRenamed()
        {
            OnChanged();
        }

        private void LoadResourceAssembly()
        {
            if (m_ResourceAssembly == null)
            {
                m_ResourceAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            }
        }

        private void SetCacheFromLicense(ComStateStore license)
        {
            CopyFrom2(license);
        }

        private void RefreshState()
        {
            ValidateLicense();
        }

        private void ReleaseHandles(bool disposing)
        {
            if (leftLink != null)
            {
                leftLink.DeleteTimer();
                leftLink = null;
            }
            if (rightLink != null)
            {
                rightLink.DeleteTimer();
                rightLink = null;
            }
            if (context != null)
            {
                context.Close();
                context = null;
            }
        }

        private void ClearSecrets()
        {
            protectionKey = null;
        }

        private void ClearCache()
        {
            Salt = null;
        }

        private void Synchronize()
        {
            if (session != null)
            {
                session.Persist();
            }
        }

        /// <summary>
        /// The store's registry key: HKCR first, then HKCU, as CreateRegistryKey makes it. Null when
        /// neither opens.
        /// </summary>
        internal RegistryKey OpenRegistryKey(bool writable)
        {
            EnsureRegistryKeyName();
            try
            {
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(StringResources.ReadString(147797) + RuntimeId, writable);
                if (key != null)
                {
                    return key;
                }
            }
            catch
            {
            }
            try
            {
                return Registry.CurrentUser.OpenSubKey(StringResources.ReadString(147810) + RuntimeId, writable);
            }
            catch
            {
            }
            return null;
        }

        internal byte[] ReadData()
        {
            return ReadRegistryValue();
        }

        internal void WriteData(byte[] data)
        {
            if (!CreateRegistryKey())
            {
                return;
            }
            using (RegistryKey key = OpenRegistryKey(true))
            {
                if (key != null)
                {
                    key.SetValue(null, data);
                }
            }
        }

        internal void SaveData(byte[] data)
        {
            WriteData(data);
        }

        /// <summary>
        /// Posts the named values to the licence server's operation and returns its answer.
        /// </summary>
        private string SendRequest(string operation, string[] names, string[] values)
        {
            NameValueCollection form = new NameValueCollection();
            for (int i = 0; i < names.Length; i++)
            {
                form[names[i]] = values[i];
            }
            using (WebClient client = new WebClient())
            {
                byte[] answer = client.UploadValues(new Uri(new Uri(BaseUrl), operation), form);
                return Encoding.UTF8.GetString(answer);
            }
        }

        /// <summary>
        /// Reads a record written by Serialize: the flags word, then each field its bit marks, in
        /// the order Serialize writes them.
        /// </summary>
        private void ApplyLicenseData(byte[] data)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                CurrentState = (FeatureFlags2)reader.ReadInt32();
                if ((CurrentState & FeatureFlags2.Read) != 0)
                    Attributes = (Capabilities)reader.ReadInt32();
                if ((CurrentState & FeatureFlags2.Admin) != 0)
                    CreatedAt = DateTime.FromFileTime(reader.ReadInt64());
                if ((CurrentState & FeatureFlags2.Export) != 0)
                    ExpiresAt = DateTime.FromFileTime(reader.ReadInt64());
                if ((CurrentState & FeatureFlags2.Import) != 0)
                    PayloadBlob = reader.ReadBytes(reader.ReadInt16());
                if ((CurrentState & FeatureFlags2.Share) != 0)
                    InstanceLimitValue = reader.ReadInt16();
                if ((CurrentState & FeatureFlags2.Comment) != 0)
                    ProductLimitValue = reader.ReadInt16();
                if ((CurrentState & FeatureFlags2.Archive) != 0)
                    SessionLimitValue = reader.ReadInt16();
                if ((CurrentState & FeatureFlags2.Restore) != 0)
                    ComponentLimitValue = reader.ReadInt16();
                if ((CurrentState & FeatureFlags2.Lock) != 0)
                    ByteValue = reader.ReadByte();
                if ((CurrentState & FeatureFlags2.Hide) != 0)
                    ProcessorLimitValue = reader.ReadInt16();
                if ((CurrentState & FeatureFlags2.Pin) != 0)
                    DaysLimitValue = reader.ReadInt16();
                if ((CurrentState & FeatureFlags2.Notify) != 0)
                    ModeCode = reader.ReadInt16();
                if ((CurrentState & FeatureFlags2.Print) != 0)
                    SecondaryId = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadUInt16()));
                if ((CurrentState & FeatureFlags2.Delete) != 0)
                    Salt = reader.ReadBytes(16);
                if ((CurrentState & FeatureFlags2.Sync) != 0)
                    AssemblyIdentity = ReadAssemblyName(reader);
                if ((CurrentState & FeatureFlags2.Compress) != 0)
                    TextValue = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadUInt16()));
                if ((CurrentState & FeatureFlags2.Index) != 0)
                    PublicKey = reader.ReadBytes(reader.ReadByte());
                if ((CurrentState & FeatureFlags2.Reject) != 0)
                    Duration = new TimeSpan(reader.ReadInt64());
            }
        }

        private static AssemblyName ReadAssemblyName(BinaryReader reader)
        {
            PermissionFlags parts = (PermissionFlags)reader.ReadByte();
            AssemblyName name = new AssemblyName();
            if ((parts & PermissionFlags.Read) != 0)
                name.Name = reader.ReadString();
            int major = (parts & PermissionFlags.Write) != 0 ? reader.ReadInt32() : 0;
            int minor = (parts & PermissionFlags.Execute) != 0 ? reader.ReadInt32() : 0;
            int build = (parts & PermissionFlags.Delete) != 0 ? reader.ReadInt32() : -1;
            int revision = (parts & PermissionFlags.Share) != 0 ? reader.ReadInt32() : -1;
            name.Version = build < 0 ? new Version(major, minor) : revision < 0 ? new Version(major, minor, build) : new Version(major, minor, build, revision);
            if ((parts & PermissionFlags.Manage) != 0)
                name.SetPublicKeyToken(reader.ReadBytes(8));
            return name;
        }
    }
}
