/*
 * Stores one activation value in a file next to the executable, a registry value, or an embedded
 * resource, and runs the activation dialog that can replace it. Load, Save and Erase all branch on
 * m_SaveActivationStorageMode. Their registry branches try RegistryPath first, then any paths
 * GetParentKey rewrites it to, and TryOpenRegistryKey splits each path into a root hive, a subkey
 * and a value name. FilePath and RegistryPath fill themselves with defaults on first read, and the
 * registry default is derived from Passphrase. ProcessActivation decides whether to show the
 * dialog, then copies an accepted result into this instance and saves it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Reporting
{
    public partial class ComStateStore
    {
        // copy the settings of another instance
        internal void CopyFrom(ComStateStore test)
        {
            // Fields are assigned as they are, so reference-type members end up shared between the
            // two instances. Payload is the exception and goes through ByteHelper.Duplicate.
            CurrentState = test.CurrentState;
            ApplicationID = test.ApplicationID;
            Payload = ByteHelper.Duplicate(test.Payload);
            NotifyDate = test.NotifyDate;
            LockFlags = test.LockFlags;
            OwnerId = test.OwnerId;
            LicenseFlags = test.LicenseFlags;
            SecondaryId = test.SecondaryId;
            Salt = test.Salt;
            ForceRefreshHandler = test.ForceRefreshHandler;
            InstanceRefreshHandler = test.InstanceRefreshHandler;
            RegistryCachedObject = test.RegistryCachedObject;
            LegacyUpgradeSerialHandler = test.LegacyUpgradeSerialHandler;
            SerialUpdateInstaller = test.SerialUpdateInstaller;
            SerialInstanceHash = test.SerialInstanceHash;
            FullSerialCountHandler = test.FullSerialCountHandler;
            TextValue = test.TextValue;
            SerialHashCrypto = test.SerialHashCrypto;
            // AssemblyName.Clone gives this instance its own copy, and a null override stays null.
            HardwareIDOverride = test.HardwareIDOverride != null ? test.HardwareIDOverride.Clone() as AssemblyName : null;
            // OnChanged is raised once, after every field is set, so handlers never see a
            // half-copied state.
            OnChanged(true);
        }

        // where the value is stored: file, registry or embedded resource
        public ConnectionState Storage
        {
            get { return m_SaveActivationStorageMode; }
            set
            {
                m_SaveActivationStorageMode = value;
                // Changing the storage location resets Progress and m_LogLevel, the same reset the
                // Data setter does. The next ShouldPrompt then returns true unless RefreshState
                // sets m_LogLevel to Error.
                Progress = FeatureFlags.Read;
                m_LogLevel = LogLevel.Debug;
                OnChanged();
            }
        }

        // read the stored value. returns true on success
        virtual public bool Load()
        {
            bool result = false;
            try
            {
                // The three mode checks are separate ifs, but the field holds one value, so at
                // most one block runs. A missing file throws, the outer catch absorbs it, and Load
                // returns false.
                if (m_SaveActivationStorageMode == ConnectionState.Connecting)
                {
                    using (StreamReader reader = File.OpenText(FilePath))
                    {
                        // File content goes through ByteHelper.DecodeString, unlike the
                        // embedded-resource branch, which stores its text raw.
                        LastResult = ByteHelper.DecodeString(reader.ReadToEnd());
                        result = true;
                    }
                }


                if (m_SaveActivationStorageMode == ConnectionState.Connected)
                {
                    RegistryKey regkey = null;
                    string name = null;

                    string path = RegistryPath;
                    // Each pass tries one path. The loop stops on the first success, or when
                    // GetParentKey has no further path to offer.
                    while (true)
                    {
                        try
                        {
                            // The key is opened read-only (createKey false), so loading never
                            // creates a registry key.
                            if (TryOpenRegistryKey(ref regkey, ref name, path, false))
                            {
                                RegistryKey test = regkey;
                                try
                                {
                                    object test2 = regkey.GetValue(name);
                                    if (test2 != null)
                                    {
                                        // The value is read as a REG_BINARY byte array holding
                                        // UTF-8 text, the form Save writes. A plain string value
                                        // is decoded the same way, and any other value type leaves
                                        // result false so the next path is tried.
                                        if (test2 is byte[])
                                        {
                                            byte[] test3 = (byte[])test2;
                                            LastResult = ByteHelper.DecodeString(Encoding.UTF8.GetString(test3));
                                            result = true;
                                        }
                                        else if (test2 is string)   // fallback to read text values
                                        {
                                            LastResult = ByteHelper.DecodeString(test2 as string);
                                            result = true;
                                        }
                                    }
                                }
                                finally
                                {
                                    // The opened subkey is disposed on every path. Root hives are
                                    // not, because they are only returned when the open succeeds.
                                    if (test != null)
                                        ((IDisposable)test).Dispose();
                                }
                            }
                        }
                        catch
                        {
                        }

                        if (result)
                            break;

                        path = GetParentKey(path);
                        if (path == null)
                            break;
                    }
                }

                if (m_SaveActivationStorageMode == ConnectionState.Failed)
                {
                    string data = m_SaveActivationData;
                    // LoadResourceAssembly must run before m_ResourceAssembly is used below. If
                    // ResourceName is null, IndexOf throws and Load returns false.
                    LoadResourceAssembly();

                    int pos = data.IndexOf(',');
                    // A name without a comma is read as a manifest resource stream in ASCII. If
                    // the stream is missing, result stays false.
                    if (pos == -1)
                    {
                        Stream s = m_ResourceAssembly.GetManifestResourceStream(data);
                        if (s != null)
                        {
                            StreamReader sr = new StreamReader(s, Encoding.ASCII);
                            LastResult = sr.ReadToEnd();
                            sr.Close();

                            s.Close();
                            result = true;
                        }
                    }
                    else
                    {
                        // A name with a comma splits at the first one. For "Base,Key", "Base" is
                        // the ResourceManager base name, after some marker text is removed, and
                        // "Key" is the entry.
                        string part1 = data.Substring(0, pos);
                        part1 = part1.Replace(StringResources.ReadString(147253), "");

                        string part2 = data.Substring(pos + 1);
                        System.Resources.ResourceManager rm = new System.Resources.ResourceManager(part1, m_ResourceAssembly);
                        LastResult = rm.GetObject(part2) as string;
                        rm.ReleaseAllResources();
                        // Success is reported even if the entry is missing or not a string, in
                        // which case LastResult becomes null.
                        result = true;
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns an alternate path when regsrc starts with a certain prefix, by replacing that
        /// prefix. Otherwise it returns null, which ends the retry loops.
        /// </summary>
        private string GetParentKey(string regsrc)
        {
            if (regsrc.StartsWith(StringResources.ReadString(147274))) return regsrc.Replace(StringResources.ReadString(147274), StringResources.ReadString(147295));
            return null;
        }

        // write the stored value. returns true on success
        virtual public bool Save()
        {
            bool result = false;
            try
            {
                if (m_SaveActivationStorageMode == ConnectionState.Connecting)
                {
                    // File.CreateText overwrites any existing file. The text written is AccountId,
                    // with no ByteHelper encoding.
                    using (StreamWriter sw = File.CreateText(FilePath))
                    {
                        sw.Write(AccountId);
                        result = true;
                    }
                }

                if (m_SaveActivationStorageMode == ConnectionState.Connected)
                {
                    RegistryKey regkey = null;
                    string name = null;

                    string path = RegistryPath;
                    while (true)
                    {
                        try
                        {
                            // createKey true makes CreateSubKey create the key if it is missing,
                            // so a write can succeed on the first path.
                            if (TryOpenRegistryKey(ref regkey, ref name, path, true))
                            {
                                RegistryKey test = regkey;
                                try
                                {
                                    // AccountId is written as UTF-8 bytes, the byte[] form that
                                    // Load decodes first.
                                    byte[] test2 = Encoding.UTF8.GetBytes(AccountId);
                                    regkey.SetValue(name, test2);
                                    result = true;
                                }
                                finally
                                {
                                    if (test != null)
                                        ((IDisposable)test).Dispose();
                                }
                            }
                        }
                        catch
                        {
                        }

                        if (result)
                            break;

                        path = GetParentKey(path);
                        if (path == null)
                            break;
                    }
                }

                if (m_SaveActivationStorageMode == ConnectionState.Failed)
                {
                    // Embedded resources are read-only. The exception is caught by the outer
                    // catch, so Save returns false instead of throwing.
                    throw new InvalidOperationException(StringResources.ReadString(147350));
                }

            }
            catch
            {
            }

            return result;
        }

        // remove the stored value
        virtual public bool Erase()
        {
            bool result = false;
            try
            {
                if (m_SaveActivationStorageMode == ConnectionState.Connecting)
                {
                    try
                    {
                        // A missing file yields false here, unlike the registry branch, where a
                        // missing value still counts as success.
                        if (File.Exists(FilePath))
                        {
                            File.Delete(FilePath);
                            result = true;
                        }
                    }
                    catch
                    {
                    }
                }

                if (m_SaveActivationStorageMode == ConnectionState.Connected)
                {
                    RegistryKey regkey = null;
                    string name = null;

                    string path = RegistryPath;
                    while (true)
                    {
                        try
                        {
                            // Opening with createKey true can create an empty key just so a value
                            // can be deleted from it. Storage mode Failed has no branch, so Erase
                            // returns false in that mode.
                            if (TryOpenRegistryKey(ref regkey, ref name, path, true))
                            {
                                RegistryKey test = regkey;
                                try
                                {
                                    // key no exists = success
                                    regkey.DeleteValue(name, false);
                                    result = true;
                                }
                                finally
                                {
                                    if (test != null)
                                        ((IDisposable)test).Dispose();
                                }
                            }
                        }
                        catch
                        {
                        }

                        if (result)
                            break;

                        path = GetParentKey(path);
                        if (path == null)
                            break;
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        // the default file path, next to the executable
        private string GetDefaultFilePath()
        {
            try
            {
                string entrypoint = Application.ExecutablePath;
                string basename = Path.GetFileNameWithoutExtension(entrypoint);
                entrypoint = Path.GetDirectoryName(entrypoint);
                // For an executable at C:\Apps\Tool.exe, the result is C:\Apps\Tool followed by a
                // fixed suffix string.
                entrypoint = Path.Combine(entrypoint, basename + StringResources.ReadString(147463));
                return entrypoint;
            }
            catch
            {
            }
            // An empty return makes FilePath try the default again on its next read.
            return string.Empty;
        }

        // registry path for saving the value.
        // split the registry path using @ between the sub-location and the name of the value
        private string GetDefaultRegistryPath()
        {
            try
            {
                string part1;
                // The value name in the default path comes from a hash of Passphrase. Because
                // RegistryPath caches the result, later changes to Data do not move it.
                part1 = ByteHelper.HashName(Passphrase);
                part1 = StringResources.ReadString(147480) + part1 + StringResources.ReadString(147503);
                return part1;
            }
            catch
            {
            }
            return string.Empty;
        }

        public string FilePath
        {
            get
            {
                // Only null or empty counts as unset, so assigning "" restores the default path.
                if (m_SaveActivationPath == null || m_SaveActivationPath.Length == 0)
                    m_SaveActivationPath = GetDefaultFilePath();
                return m_SaveActivationPath;
            }
            set { m_SaveActivationPath = value; }
        }

        public string ResourceName
        {
            // The text is either a manifest resource name or "baseName,entry", as Load parses it.
            get { return m_SaveActivationData; }
            set { m_SaveActivationData = value; }
        }

        // open a registry key; the value name follows the last @ sign
        private bool TryOpenRegistryKey(ref RegistryKey baseKeyAndReturn, ref string name, string registry, bool createKey)
        {
            try
            {
                int pos;

                // A path with no backslash at all is rejected before the @ part is split off.
                pos = registry.LastIndexOf('\\');
                if (pos == -1)
                    return false;

                // Everything after the last @ is the value name, so "...\\Sub@Val" opens
                // "...\\Sub" and uses "Val". Without an @, the name is empty, which addresses the
                // key's default value.
                pos = registry.LastIndexOf('@');
                if (pos == -1)
                    name = string.Empty;
                else
                {
                    name = registry.Substring(pos + 1);
                    registry = registry.Substring(0, pos);
                }

                // Each recognised root prefix selects a hive and is cut off by its length, five
                // characters for the first three and four for the last. Any other prefix fails.
                if (registry.StartsWith(StringResources.ReadString(147534)))
                {
                    baseKeyAndReturn = Registry.LocalMachine;
                    registry = registry.Substring(5);
                }
                else if (registry.StartsWith(StringResources.ReadString(147543)))
                {
                    baseKeyAndReturn = Registry.ClassesRoot;
                    registry = registry.Substring(5);
                }
                else if (registry.StartsWith(StringResources.ReadString(147552)))
                {
                    baseKeyAndReturn = Registry.CurrentUser;
                    registry = registry.Substring(5);
                }
                else if (registry.StartsWith(StringResources.ReadString(147561)))
                {
                    baseKeyAndReturn = Registry.Users;
                    registry = registry.Substring(4);
                }
                else
                    return false;

                if (createKey)
                    baseKeyAndReturn = baseKeyAndReturn.CreateSubKey(registry);
                else
                    baseKeyAndReturn = baseKeyAndReturn.OpenSubKey(registry, false);

                return baseKeyAndReturn != null;
            }
            catch
            {
            }

            return false;
        }

        // registry path, split into the key path and the value name by an @ sign
        public string RegistryPath
        {
            get
            {
                // Computed lazily and cached. If GetDefaultRegistryPath fails and returns empty,
                // it is retried on the next read.
                if (m_SaveActivationRegistryPath == null || m_SaveActivationRegistryPath.Length == 0)
                    m_SaveActivationRegistryPath = GetDefaultRegistryPath();
                return m_SaveActivationRegistryPath;
            }
            set { m_SaveActivationRegistryPath = value; }
        }

        // base64 encoded key data
        public string Data
        {
            get { return Passphrase; }
            set
            {
                // Values that ByteHelper.IsNullOrEmpty flags throw before any state changes.
                if (ByteHelper.IsNullOrEmpty(value))
                    throw new ArgumentException(StringResources.ReadString(147568));

                // The state reset and change notification happen before decoding, so they occur
                // even when the value turns out to be invalid.
                Progress = FeatureFlags.Read;
                m_LogLevel = LogLevel.Debug;
                OnChanged();

                try
                {
                    if (value == null)
                        value = string.Empty;

                    // Invalid base64 throws FormatException, which clears SecretKey and leaves
                    // Passphrase as it was. If the decoded bytes are empty, both are left
                    // unchanged.
                    byte[] deblob = Convert.FromBase64String(value);
                    if (!ByteHelper.IsNullOrEmpty(deblob))
                    {
                        SecretKey = deblob;
                        Passphrase = value;
                    }
                }
                catch
                {
                    SecretKey = null;
                }
            }
        }

        virtual public bool Activate(string key, string password)
        {
            // This overload always passes LinkDirection.Incoming.
            return Activate(key, password, LinkDirection.Incoming);
        }

        virtual public bool Activate(string key, string password, LinkDirection direction)
        {
            ActivationDialog e1 = new ActivationDialog(this);
            e1.SerialCode = key;
            e1.Password = password;
            e1.Direction = direction;
            return ProcessActivation(e1);
        }


        virtual public bool Activate(ActivationDialog proc)
        {
            return ProcessActivation(proc);
        }

        internal bool ProcessActivation(ActivationDialog proc)
        {
            // The no-dialog shortcut applies only when Direction is the enum's default value. Any
            // other direction always shows the dialog.
            if (proc.Direction == default(LinkDirection))
            {
                if (!ShouldPrompt())
                {
                    bool skipCancel = false;
                    // With no prompt needed, the call returns true at once unless the dialog has
                    // m_ShowCancel set and m_LicenseEditionEnabled is true.
                    if (proc.m_ShowCancel)
                        skipCancel = m_LicenseEditionEnabled;
                    else
                        skipCancel = false;

                    if (!skipCancel)
                        return true;
                }
            }

            OnSerialHandleRenamed();
            // OnSerialHandleRenamed runs before the modal dialog is shown.
            DialogResult dialogResult = proc.ShowDialog();

            // A result counts as accepted only if the dialog was not cancelled and the dialog's
            // service reports IsActivated.
            bool accepted = dialogResult != DialogResult.Cancel && proc.m_LicenseService.IsActivated();
            // For a cancel-enabled dialog with license edition enabled, a dialog service whose
            // ExpiryDate is already past is rejected even though it reports activated.
            if (accepted && proc.m_ShowCancel && proc.m_LicenseService.m_LicenseEditionEnabled && DateTime.Now > proc.m_LicenseService.ExpiryDate)
                accepted = false;

            if (accepted)
            {
                // The dialog's result is copied and saved only when it differs from the current
                // LastResult. The value returned by Save does not affect the outcome.
                if (LastResult != proc.m_LicenseService.LastResult)
                {
                    SetCacheFromLicense(proc.m_LicenseService);
                    bool result = Save();
                }
                return true;
            }

            // If the dialog is rejected and this instance is also not activated, the lock prompt
            // is shown before returning false.
            if (!IsActivated())
                LockHandler.PromptToLockSystem();
            return false;
        }

        public bool ShouldPrompt()
        {
            // RefreshState runs first, so the decision uses fresh state. Any log level other than
            // Error means a prompt is needed.
            RefreshState();
            if (m_LogLevel != LogLevel.Error)
                return true;
            return (CurrentState & FeatureFlags2.Standard) != 0;
        }

        public bool IsActivated()
        {
            // A nonzero m_OverrideMode counts as activated whatever Progress holds.
            if (m_OverrideMode != 0)
                return true;
            return (Progress & FeatureFlags.DefaultSet) != 0;
        }

        // hash of the text followed by the text encrypted with the key
        public string Protect(string text)
        {
            if (ByteHelper.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            // Text is encoded as ASCII, so characters outside ASCII do not survive Protect and
            // Unprotect.
            byte[] deblob = Encoding.ASCII.GetBytes(text);
            byte[] key1 = TokenProtector.ComputeHash(deblob, 32771u);
            byte[] key2 = KeyedHash.Encrypt(deblob, SecretKey);
            // The layout is the hash, then the ciphertext. Unprotect takes the first 16 bytes as
            // the hash.
            byte[] key = ByteHelper.Concat(new byte[][] { key1, key2 });
            return Convert.ToBase64String(key);
        }


        // decrypt a protected text and check its hash, return null on failure
        public string Unprotect(string text)
        {
            if (ByteHelper.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            string ret = null;
            // Invalid base64 throws here instead of returning null.
            byte[] key = Convert.FromBase64String(text);

            byte[] hash, encrypted;
            ByteHelper.Split(key, out hash, out encrypted, 16);

            byte[] decrypted = KeyedHash.Decrypt(encrypted, SecretKey);
            byte[] computedHash = TokenProtector.ComputeHash(decrypted, 32771u);
            // Only the first 16 bytes of each hash are compared. On a mismatch, null is returned.
            if (ByteHelper.Compare(hash, 0, computedHash, 0, 16))
            {
                ret = Encoding.ASCII.GetString(decrypted, 0, decrypted.Length);
            }

            return ret;
        }

        internal static bool IsWellFormed(string text)
        {
            if (text == null)
                return false;
            // The length must equal KeyLength exactly, and the text must then decode through
            // ByteHelper.Decode to a non-null result.
            if (text.Length != KeyLength)
                return false;

            byte[] data = ByteHelper.Decode(text);
            if (data == null)
                return false;

            return true;
        }
    }
}
