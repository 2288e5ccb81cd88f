/*
 * Stores license limits and feature flags for COM clients, and every public getter first runs a
 * cached license check. ValidateLicense calls IsValid once and keeps the outcome in State. It runs
 * again only after Reset or a new LastResult puts State back to LogLevel.Debug. Each setter writes
 * a short limit or a boolean, mirrors it into one bit of CurrentState, and throws
 * InvalidOperationException unless IsInitialized is true. Consumed counts are read from Clock only
 * while the Standard flag is set. Remaining counts subtract consumed from limit and clamp at zero.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace App.Reporting
{
	[Guid("D5C6A29A-0399-46ad-880C-33F3A8A5B19F")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
    public partial class ComStateStore
    {
        private const string LicensePropertyError = "Setting a license property is not allowed.";
        internal const int FailureCode = 37;
        internal string AccountId;
        internal string BaseUrl = string.Empty;
        internal byte[] SecretKey;
        /// <summary>
        /// Starts with Write, Execute and Admin set, so IsLocked and IsEnabled read true on a new
        /// instance. Every Has... limit flag and HasRuntimeMode read false, which agrees with the
        /// 32767 limit defaults and the ModeCode of 1 below.
        /// </summary>
        internal FeatureFlags2 CurrentState = (FeatureFlags2.Write | FeatureFlags2.Execute | FeatureFlags2.Admin);
        /// <summary>
        /// Caches the license check. LogLevel.Debug means the check has not run yet, and
        /// ValidateLicense replaces it with the outcome on the first getter call.
        /// </summary>
        internal LogLevel State;
        internal short ModeCode = 1;
        /// <summary>
        /// 32767 is short.MaxValue. A limit at this value keeps its CurrentState bit clear, so its
        /// Has... property reads false.
        /// </summary>
        internal short ByteValue = 32767;
        internal short ProcessorLimitValue = 32767;
        internal short DaysLimitValue = 32767;
        internal short InstanceLimitValue = 32767;
        internal short ProductLimitValue = 32767;
        internal short SessionLimitValue = 32767;
        internal short ComponentLimitValue = 32767;
        internal byte[] PublicKey;
        internal Capabilities Attributes = Capabilities.None;
        internal DateTime CreatedAt = DateTime.MinValue;
        internal DateTime ExpiresAt = DateTime.MaxValue;
        internal TimeSpan Duration;
        internal string SecondaryId = string.Empty;
        internal byte[] PayloadBlob;
        internal byte[] Salt = null;
        /// <summary>
        /// Every setter reads this flag and throws InvalidOperationException while it is false, its
        /// starting value. It is separate from the private isInitialized below, which no setter
        /// here reads.
        /// </summary>
        internal bool IsInitialized = false;
        private EventHandler stateChanged;
        private TimerQueueTimer leftLink;
        private EventHandler usageChanged;
        private TimerQueueTimer rightLink;
        private NamedSemaphore context;
        private bool isInitialized = true;
        internal FeatureFlags Progress = FeatureFlags.Read;
        /// <summary>
        /// ValidateLicense stores the exception thrown by IsValid here, under the key
        /// FeatureFlags.Execute.
        /// </summary>
        internal System.Collections.Hashtable Errors = new System.Collections.Hashtable();
        private RequestBuilder primaryLink;
        private bool IsBusy = false;
        private PropertyStore session;
        internal PermissionFlags AssemblyFlags = PermissionFlags.All;
        internal ConnectionState Usage = ConnectionState.Connecting;
        internal string Description = string.Empty;
        internal string Author = string.Empty;
        internal string Publisher = string.Empty;
        internal string Passphrase = string.Empty;
        private string ClientId = string.Empty;
        private byte[] protectionKey;
        internal System.Reflection.AssemblyName AssemblyIdentity;
        internal System.Reflection.Assembly AssemblyCache;
        internal string RuntimeId;
        internal string TextValue;

        public ComStateStore()
        {
        }

        /// <summary>
        /// The parameter hides the Passphrase field of the same name, and its value goes to the
        /// Data property, not to that field.
        /// </summary>
        public ComStateStore(string Passphrase) : this()
        {
            this.Data = Passphrase;
        }

        /// <summary>
        /// Data is set first through the one-argument constructor, then LastResult. Its setter can
        /// throw when ValidateKey rejects the id, so construction can fail here.
        /// </summary>
        public ComStateStore(string AccountId, string Passphrase) : this(Passphrase)
        {
            this.LastResult = AccountId;
        }

        /// <summary>
        /// Passes an empty location on, so for ConnectionState.Connecting the FilePath becomes
        /// string.Empty.
        /// </summary>
        public ComStateStore(ConnectionState Usage, string Passphrase) : this(Usage, string.Empty, Passphrase)
        {
        }

        /// <summary>
        /// Usage selects where location goes: Connecting gives FilePath, Connected gives
        /// RegistryPath, Failed gives ResourceName. For any other Usage value, location is dropped
        /// while Storage and Data are still set.
        /// </summary>
        public ComStateStore(ConnectionState Usage, string location, string Passphrase) : this()
        {
            this.Storage = Usage;
            
            if (Usage == ConnectionState.Connecting)
            {
                this.FilePath = location;
            }
            
            if (Usage == ConnectionState.Connected)
            {
                this.RegistryPath = location;
            }
            
            if (Usage == ConnectionState.Failed)
            {
                this.ResourceName = location;
            }
            
            this.Data = Passphrase;
        }

        /// <summary>
        /// Puts State back to LogLevel.Debug so that the next getter runs IsValid again. It drops
        /// RuntimeId, primaryLink and session before Dispose3.
        /// </summary>
        public void Reset()
        {
            this.RuntimeId = null;
            this.Progress = FeatureFlags.Read;
            this.State = LogLevel.Debug;
            this.primaryLink = null;
            this.session = null;
            this.Dispose3();
        }
        
        public string LastResult
        {
            get
            {
                return this.AccountId;
            }
            
            set
            {
                // Throws when ValidateKey rejects the new id, and AccountId then keeps its old
                // value.
                if (!this.ValidateKey(value))
                {
                    throw new System.Exception(StringResources.ReadString(145912));
                }
                
                this.AccountId = value;
                // Same clearing as Reset, so a license check made for the old account id is not
                // reused for the new one.
                this.RuntimeId = null;
                this.Progress = FeatureFlags.Read;
                this.State = LogLevel.Debug;
                this.primaryLink = null;
                this.session = null;
                this.Dispose3();
            }
        }
        
        public string Notes
        {
            get
            {
                return this.BaseUrl;
            }
            set
            {
                this.BaseUrl = value;
            }
        }
        
        internal bool ValidateLicense()
        {
            // The check runs only while State is LogLevel.Debug. After that every call returns the
            // cached outcome without calling IsValid.
            if (this.State == LogLevel.Debug)
            {
                try
                {
                    // A true result from IsValid casts 2 to LogLevel and false casts 1. The method
                    // reports success only when State equals LogLevel.Error, so the enum's
                    // numbering decides which outcome passes.
                    this.State = (LogLevel)(this.IsValid() ? 2 : 1);
                }
                catch (Exception e)
                {
                    // A throwing IsValid is cached as LogLevel.Info too. It is not retried until
                    // State returns to LogLevel.Debug, and ValidateLicense then returns false.
                    this.State = LogLevel.Info;
                    this.Errors[FeatureFlags.Execute] = e;
                }
            }

            return (this.State == LogLevel.Error);
        }

        /// <summary>
        /// Public entry point that runs the same cached check; internal callers use ValidateLicense
        /// directly.
        /// </summary>
        public bool Verify()
        {
            return this.ValidateLicense();
        }

        public short RuntimeMode
        {
            get
            {
                // The result is ignored, and the stored value is returned whether or not the
                // license passed. The call only makes sure State is settled before the read.
                this.ValidateLicense();
                return this.ModeCode;
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }

                this.ModeCode = value;
                
                // A value of 1 clears Notify, and any other value, 0 and 2 included, sets it.
                // HasRuntimeMode reports that bit.
                if (this.ModeCode == 1)
                {
                    this.CurrentState &= ~FeatureFlags2.Notify;
                }
                else
                {
                    this.CurrentState |= FeatureFlags2.Notify;
                }
            }
        }
        
        public bool HasRuntimeMode
        {
            get
            {
                this.ValidateLicense();
                return ((this.CurrentState & FeatureFlags2.Notify) != 0);
            }
        }

        public short UserLimit
        {
            get
            {
                this.ValidateLicense();
                return this.ByteValue;
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                this.ByteValue = value;
                
                // A short cannot exceed 32767, so this test matches the == test used by the later
                // limits. For example, 32767 clears Lock, while 100 or -1 sets it.
                if (this.ByteValue >= 32767)
                {
                    this.CurrentState &= ~FeatureFlags2.Lock;
                }
                else
                {
                    this.CurrentState |= FeatureFlags2.Lock;
                }
            }
        }
        
        public bool HasUserLimit
        {
            get
            {
                this.ValidateLicense();
                return ((this.CurrentState & FeatureFlags2.Lock) != 0);
            }
        }

        public short ProcessorLimit
        {
            get
            {
                this.ValidateLicense();
                return this.ProcessorLimitValue;
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                this.ProcessorLimitValue = value;
                
                // Same rule as UserLimit, applied to the Hide bit. For example, setting 8 sets
                // Hide, and HasProcessorLimit then reads true.
                if (this.ProcessorLimitValue >= 32767)
                {
                    this.CurrentState &= ~FeatureFlags2.Hide;
                }
                else
                {
                    this.CurrentState |= FeatureFlags2.Hide;
                }
            }
        }
        
        public bool HasProcessorLimit
        {
            get
            {
                this.ValidateLicense();
                return ((this.CurrentState & FeatureFlags2.Hide) != 0);
            }
        }

        public short DaysLimit
        {
            get
            {
                this.ValidateLicense();
                return this.DaysLimitValue;
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                this.DaysLimitValue = value;
                
                // Same rule again, applied to the Pin bit, which HasDaysLimit reports.
                if (this.DaysLimitValue >= 32767)
                {
                    this.CurrentState &= ~FeatureFlags2.Pin;
                }
                else
                {
                    this.CurrentState |= FeatureFlags2.Pin;
                }
            }
        }

        public short ConsumedDays
        {
            get
            {
                this.ValidateLicense();
                
                // Standard is not among the starting flags and no setter in this class sets it.
                // While it is clear, every Consumed... getter returns 0.
                if ((this.CurrentState & FeatureFlags2.Standard) != 0)
                {
                    // Days consumed come from Clock.LaunchCount, narrowed to short.
                    return (short)this.Clock.LaunchCount;
                }
                
                return 0;
            }
            set
            {
                // This setter does not check IsInitialized. While Standard is clear, the write is
                // silently dropped.
                this.ValidateLicense();
                
                if ((this.CurrentState & FeatureFlags2.Standard) != 0)
                {
                    this.Clock.LaunchCount = value;
                }
            }
        }
        
        public short RemainingDays
        {
            get
            {
                // The subtraction runs in int and is then cast to short. For example, DaysLimit 30
                // and ConsumedDays 45 give -15, which clamps to 0. A limit of 32767 with 0
                // consumed returns 32767 although HasDaysLimit is false. A consumed value of -5
                // gives 32772, which wraps to -32764 and also clamps to 0.
                short e = (short) (this.DaysLimit - this.ConsumedDays);
                
                if (e < 0)
                {
                    e = 0;
                }
                
                return e;
            }
        }
        
        public bool HasDaysLimit
        {
            get
            {
                this.ValidateLicense();
                return ((this.CurrentState & FeatureFlags2.Pin) != 0);
            }
        }

        public short InstanceLimit
        {
            get
            {
                this.ValidateLicense();
                return this.InstanceLimitValue;
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                this.InstanceLimitValue = value;
                
                // Exact equality with 32767 clears Share, and any other value, negatives included,
                // sets it.
                if (this.InstanceLimitValue == 32767)
                {
                    this.CurrentState &= ~FeatureFlags2.Share;
                }
                else
                {
                    this.CurrentState |= FeatureFlags2.Share;
                }
            }
        }
        
        public bool HasInstanceLimit
        {
            get
            {
                this.ValidateLicense();
                return ((this.CurrentState & FeatureFlags2.Share) != 0);
            }
        }
        
        public short ProductLimit
        {
            get
            {
                this.ValidateLicense();
                return this.ProductLimitValue;
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                this.ProductLimitValue = value;
                
                // The Comment bit follows the same rule, for example 32767 clears it and 50 sets
                // it.
                if (this.ProductLimitValue == 32767)
                {
                    this.CurrentState &= ~FeatureFlags2.Comment;
                }
                else
                {
                    this.CurrentState |= FeatureFlags2.Comment;
                }
            }
        }
        
        public short ConsumedProducts
        {
            get
            {
                this.ValidateLicense();
                
                if ((this.CurrentState & FeatureFlags2.Standard) != 0)
                {
                    // Products consumed are read from Clock.DaysSinceFirstRun, only while Standard
                    // is set.
                    return (short)this.Clock.DaysSinceFirstRun;
                }
                
                return 0;
            }
            set
            {
                this.ValidateLicense();
                
                if ((this.CurrentState & FeatureFlags2.Standard) != 0)
                {
                    // Writes go back to Clock.DaysSinceFirstRun, and are dropped while Standard is
                    // clear.
                    this.Clock.DaysSinceFirstRun = value;
                }
            }
        }
        
        public short RemainingProducts
        {
            get
            {
                // Same int subtraction, cast and clamp as RemainingDays. For example, ProductLimit
                // 5 and ConsumedProducts 2 give 3.
                short e = (short) (this.ProductLimit - this.ConsumedProducts);
                
                if (e < 0)
                {
                    e = 0;
                }
                
                return e;
            }
        }
        
        public bool HasProductLimit
        {
            get
            {
                this.ValidateLicense();
                return ((this.CurrentState & FeatureFlags2.Comment) != 0);
            }
        }

        public short SessionLimit
        {
            get
            {
                this.ValidateLicense();
                return this.SessionLimitValue;
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                this.SessionLimitValue = value;
                
                // The Archive bit is cleared only by exactly 32767.
                if (this.SessionLimitValue == 32767)
                {
                    this.CurrentState &= ~FeatureFlags2.Archive;
                }
                else
                {
                    this.CurrentState |= FeatureFlags2.Archive;
                }
            }
        }
        
        public short ConsumedSessions
        {
            get
            {
                this.ValidateLicense();
                
                if ((this.CurrentState & FeatureFlags2.Standard) != 0)
                {
                    // Sessions consumed are read from Clock.DayCount.
                    return (short)this.Clock.DayCount;
                }
                
                return 0;
            }
            set
            {
                this.ValidateLicense();
                
                if ((this.CurrentState & FeatureFlags2.Standard) != 0)
                {
                    // Writes go to Clock.DayCount, and are dropped while Standard is clear.
                    this.Clock.DayCount = value;
                }
            }
        }
        
        public short RemainingSessions
        {
            get
            {
                // For example, SessionLimit 10 with 12 consumed gives -2, which is returned as 0.
                short e = (short) (this.SessionLimit - this.ConsumedSessions);
                
                if (e < 0)
                {
                    e = 0;
                }
                
                return e;
            }
        }
        
        public bool HasSessionLimit
        {
            get
            {
                this.ValidateLicense();
                return ((this.CurrentState & FeatureFlags2.Archive) != 0);
            }
        }

        public short ComponentLimit
        {
            get
            {
                this.ValidateLicense();
                return this.ComponentLimitValue;
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                this.ComponentLimitValue = value;
                
                // The Restore bit is cleared only by exactly 32767, and HasComponentLimit reports
                // it.
                if (this.ComponentLimitValue == 32767)
                {
                    this.CurrentState &= ~FeatureFlags2.Restore;
                }
                else
                {
                    this.CurrentState |= FeatureFlags2.Restore;
                }
            }
        }
        
        public short ConsumedComponents
        {
            get
            {
                this.ValidateLicense();
                
                if ((this.CurrentState & FeatureFlags2.Standard) != 0)
                {
                    // Components consumed are read from Clock.UseCount.
                    return (short)this.Clock.UseCount;
                }
                
                return 0;
            }
            set
            {
                this.ValidateLicense();
                
                if ((this.CurrentState & FeatureFlags2.Standard) != 0)
                {
                    // Writes go to Clock.UseCount, and are dropped while Standard is clear.
                    this.Clock.UseCount = value;
                }
            }
        }
        
        public short RemainingComponents
        {
            get
            {
                // For example, ComponentLimit 32767 with 7 consumed gives 32760.
                short e = (short) (this.ComponentLimit - this.ConsumedComponents);
                
                if (e < 0)
                {
                    e = 0;
                }
                
                return e;
            }
        }
        
        public bool HasComponentLimit
        {
            get
            {
                this.ValidateLicense();
                return ((this.CurrentState & FeatureFlags2.Restore) != 0);
            }
        }
        
        public bool IsLocked
        {
            get
            {
                this.ValidateLicense();
                // Reports the Write bit, which is in the starting flags, so a new instance reads
                // true.
                return ((this.CurrentState & FeatureFlags2.Write) != 0);
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                // True sets Write and false clears it. Other bits in CurrentState are left as they
                // are.
                if (value)
                {
                    this.CurrentState |= FeatureFlags2.Write;
                }
                else
                {
                    this.CurrentState &= ~FeatureFlags2.Write;
                }
            }
        }
        
        public bool IsEnabled
        {
            get
            {
                this.ValidateLicense();
                // Reports the Execute bit, also set at construction, so a new instance reads true.
                return ((this.CurrentState & FeatureFlags2.Execute) != 0);
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                if (value)
                {
                    this.CurrentState |= FeatureFlags2.Execute;
                }
                else
                {
                    this.CurrentState &= ~FeatureFlags2.Execute;
                }
            }
        }
        
        public bool IsAutoSync
        {
            get
            {
                this.ValidateLicense();
                // Reports the Publish bit, which is not in the starting flags, so a new instance
                // reads false until this setter sets it.
                return ((this.CurrentState & FeatureFlags2.Publish) != 0);
            }
            set
            {
                if (!this.IsInitialized)
                {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                
                if (value)
                {
                    this.CurrentState |= FeatureFlags2.Publish;
                }
                else
                {
                    this.CurrentState &= ~FeatureFlags2.Publish;
                }
            }
        }
    }
}
