/*
 * Exposes the licence fields as properties over shared backing fields and a CurrentState bit set
 * of FeatureFlags2 values. Every getter calls ValidateLicense before it reads. Every setter throws
 * InvalidOperationException unless IsInitialized is true, then stores the value and sets or clears
 * the matching flag, so the Has properties agree with the data. IsValid needs a non-empty
 * AccountId and Passphrase before it passes the whole object to TokenProtector.Verify.
 * MatchesMachine compares the stored certificate bytes with GetMachineFingerprint, which returns
 * the UTF-8 machine name, hashed when isInitialized is set.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Reporting
{
	public partial class ComStateStore
	{
		/// <summary>
		/// These flag-only properties have no backing field of their own; true ORs the bit into
		/// CurrentState and false clears it, leaving the other bits unchanged.
		/// </summary>
		public bool IsActivated2
		{
			get
			{
				ValidateLicense();
				return ((CurrentState & FeatureFlags2.Activated) != 0);
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				if (value)
					CurrentState |= FeatureFlags2.Activated;
				else
					CurrentState &= ~FeatureFlags2.Activated;
			}
		}
		
		public bool IsOffline
		{
			get
			{
				ValidateLicense();
				return ((CurrentState & FeatureFlags2.Offline) != 0);
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				if (value)
					CurrentState |= FeatureFlags2.Offline;
				else
					CurrentState &= ~FeatureFlags2.Offline;
			}
		}
		
		public bool IsPerpetual
		{
			get
			{
				ValidateLicense();
				return ((CurrentState & FeatureFlags2.Perpetual) != 0);
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				if (value)
					CurrentState |= FeatureFlags2.Perpetual;
				else
					CurrentState &= ~FeatureFlags2.Perpetual;
			}
		}
		
		internal bool IsValid()
		{
			// If either value is null or empty, the method returns false at once and Verify is
			// never called.
			if (ByteHelper.IsNullOrEmpty(AccountId) || 
				ByteHelper.IsNullOrEmpty(Passphrase))
				return false;
			return TokenProtector.Verify(this, SecretKey);
		}
		public void Dispose3()
		{
			Dispose2(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Only a call with disposing true releases anything, in this order: handles, then secrets,
		/// then the cache, then Synchronize.
		/// </summary>
		protected virtual void Dispose2(bool disposing)
		{
			if (disposing)
			{
				ReleaseHandles(true);
				ClearSecrets();
				ClearCache();
				Synchronize();
			}
		}
		internal byte[] Signature
		{
			get
			{
				ValidateLicense();
				return PublicKey;
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				// Lengths up to 255 are accepted, and null skips the length check.
				if (value != null
					&& value.Length > 255)
					throw new Exception(StringResources.ReadString(146185));
				PublicKey = ByteHelper.Copy(value);
				// The flag follows the stored result, so an empty or null result clears
				// HasSignature.
				if (!ByteHelper.IsNullOrEmpty(PublicKey))
					CurrentState |= FeatureFlags2.HasSignature;
				else
					CurrentState &= ~FeatureFlags2.HasSignature;
			}
		}
		
		internal bool HasSignature
		{
			get
			{
				ValidateLicense();
				// Tests the stored bytes rather than the flag; null or zero length gives false.
				if (PublicKey != null)
					return PublicKey.Length > 0;
				return false;
			}
		}
		public Capabilities Status
		{
			get
			{
				ValidateLicense();
				return Attributes;
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				Attributes = value;
				// Capabilities.None clears HasStatus, and any other value sets it.
				if (Attributes != Capabilities.None)
					CurrentState |= FeatureFlags2.HasStatus;
				else
					CurrentState &= ~FeatureFlags2.HasStatus;
			}
		}
		
		public bool HasStatus
		{
			get
			{
				ValidateLicense();
				return (Attributes != Capabilities.None);
			}
		}
		
		public DateTime IssueDate
		{
			get
			{
				ValidateLicense();
				return CreatedAt;
			}
		}
		public long IssueFileTime
		{
			get
			{
				ValidateLicense();
				// MinValue stands for an unset date and maps to 0, because ToFileTime throws for
				// dates before the file-time epoch.
				if (CreatedAt == DateTime.MinValue)
					return 0;
				return CreatedAt.ToFileTime();
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				// Only CreatedAt changes here; no flag tracks the issue date.
				CreatedAt = DateTime.FromFileTime(value);
			}
		}
		public DateTime ExpiryDate
		{
			get
			{
				ValidateLicense();
				return ExpiresAt;
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				ExpiresAt = value;
				// Any date before DateTime.MaxValue counts as an expiry; MaxValue means none and
				// clears HasExpiry.
				if (ExpiresAt < DateTime.MaxValue)
					CurrentState |= FeatureFlags2.HasExpiry;
				else
					CurrentState &= ~FeatureFlags2.HasExpiry;
			}
		}
		
		public TimeSpan TrialPeriod
		{
			get
			{
				ValidateLicense();
				return Duration;
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				Duration = value;
				// Only zero ticks means no trial, so a negative duration still sets
				// HasTrialPeriod.
				if (Duration.Ticks != 0)
					CurrentState |= FeatureFlags2.HasTrialPeriod;
				else
					CurrentState &= ~FeatureFlags2.HasTrialPeriod;
			}
		}
		
		public bool HasTrialPeriod
		{
			get
			{
				ValidateLicense();
				return ((CurrentState & FeatureFlags2.HasTrialPeriod) != 0);
			}
		}
		public DateTime NetworkTime
		{
			get
			{
				ValidateLicense();
				
				// Clock.LastRunDate is returned only while the HasNetworkTime bit is set;
				// otherwise the result is DateTime.MinValue.
				if ((CurrentState & FeatureFlags2.HasNetworkTime) != 0)
					return Clock.LastRunDate;
				return DateTime.MinValue;
			}
		}
		public bool HasExpiry
		{
			get
			{
				ValidateLicense();
				return ((CurrentState & FeatureFlags2.HasExpiry) != 0);
			}
		}
		
		
		public string CustomerName
		{
			get
			{
				ValidateLicense();
				return SecondaryId;
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				SecondaryId = value;
				// Null and empty names both clear HasCustomer.
				if (SecondaryId != null
					&& SecondaryId.Length > 0)
					CurrentState |= FeatureFlags2.HasCustomer;
				else
					CurrentState &= ~FeatureFlags2.HasCustomer;
			}
		}
		
		public bool HasCustomer
		{
			get
			{
				ValidateLicense();
				return ((CurrentState & FeatureFlags2.HasCustomer) != 0);
			}
		}
		
		public byte[] CertificateData
		{
			get
			{
				ValidateLicense();
				return PayloadBlob;
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				
				// Null or empty input stores null, so this setter never leaves a zero-length array
				// in PayloadBlob.
				if (value == null || value.Length == 0)
				{
					PayloadBlob = null;
					CurrentState &= ~FeatureFlags2.HasCertificate;
					return;
				}
				// A non-empty array is stored as given, as the same reference.
				PayloadBlob = value;
				CurrentState |= FeatureFlags2.HasCertificate;
			}
		}
		public string Certificate
		{
			get
			{
				ValidateLicense();
				// The getter Base64-encodes the stored bytes, or returns an empty string when the
				// certificate flag is clear.
				if (HasCertificate)
					return Convert.ToBase64String(PayloadBlob);
				return string.Empty;
			}
			set
			{
				if (!IsInitialized)
					throw new InvalidOperationException(StringResources.ReadString(146100));
				
				
				// Null or empty input returns without clearing anything, so the current
				// certificate stays. Invalid Base64 throws FormatException from
				// Convert.FromBase64String.
				if (value == null || value.Length == 0) return;
				byte[] x = Convert.FromBase64String(value);
				CertificateData = x;
			}
		}
		
		public bool HasCertificate
		{
			get
			{
				ValidateLicense();
				return ((CurrentState & FeatureFlags2.HasCertificate) != 0);
			}
		}
		
		public virtual bool MatchesMachine()
		{
			try
			{
				byte[] binding = GetMachineFingerprint();
				// A null PayloadBlob throws here and is caught below, which gives false. The
				// lengths must match before the bytes are compared.
				if (PayloadBlob.Length != binding.Length)
					return false;
				for (int i = 0; i < PayloadBlob.Length; i++)
				{
					if (binding[i] != PayloadBlob[i])
						return false;
				}
				return true;
			}
			catch (Exception x)
			{
				// The caller only sees false, but the exception is kept in Errors under
				// FeatureFlags.Delete.
				Errors[FeatureFlags.Delete] = x;
				return false;
			}
		}
		/// <summary>
		/// Reads and writes isInitialized directly, with no ValidateLicense call or initialization
		/// check; that same field decides whether GetMachineFingerprint hashes.
		/// </summary>
		public bool UseEntropy
		{
			get
			{
				return isInitialized;
			}
			set
			{
				isInitialized = value;
			}
		}
		public virtual byte[] GetMachineFingerprint()
		{
			string systemId = string.Empty;
			// If MachineName throws, the empty string is used, which gives an empty byte array
			// unless it is hashed.
			try
			{
				systemId = Environment.MachineName;
			}
			catch
			{}
			
			byte[] id = System.Text.Encoding.UTF8.GetBytes(systemId);
			if (isInitialized)
				id = TokenProtector.ComputeHash(id, 32771);
			return id;
		}
		
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		public string GetFingerprintString()
		{
			string boundSystemId = string.Empty;
			byte[] systemId = GetMachineFingerprint();
			// A null or empty fingerprint returns an empty string instead of being Base64-encoded.
			if (ByteHelper.IsNullOrEmpty(systemId))
				return boundSystemId;
			boundSystemId = Convert.ToBase64String(systemId);
			return boundSystemId;
		}
	}
}
