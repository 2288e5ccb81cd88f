/*
 * Answers license and feature queries for ComStateStore. Local checks read flag bits from
 * Attributes and PublicKey. Remote checks build parallel arrays of parameter names and values,
 * send them through SendRequest, and in most cases Unprotect and parse the reply. Several entry
 * points call ValidateLicense first, and the feature checks return false unless IsInitialized is
 * set or that call succeeds. License text is produced by DecryptLicenseData and accepted by
 * TryImportLicense, both keyed by SecretKey. A per-account registry key named by RuntimeId is
 * created, probed and deleted under ClassesRoot, with CurrentUser as the fallback. Most failures
 * are caught and turned into a fixed default result per method.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography;

namespace App.Reporting
{
    public partial class ComStateStore
    {
        public bool ValidateKey(string key)
        {
            // Delegates entirely to IsWellFormed, so this method adds no rules of its own.
            return IsWellFormed(key);
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool HasFeature(Capabilities capability, bool includeHigher)
        {
            // A store that is not yet initialized gets one chance to validate; if that fails,
            // every capability reads as absent.
            if (!IsInitialized && !ValidateLicense())
            {
                return false;
            }
            if (Attributes == 0)
            {
                return false;
            }
            // Enum values are tested bitwise first. With includeHigher, a missing bit can still
            // pass when the whole Attributes value is numerically larger. For example, Attributes
            // 4 and capability 2 share no bits, but 4 > 2 returns true.
            if ((Attributes & capability) == 0)
            {
                if (includeHigher)
                {
                    return Attributes > capability;
                }
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool IsBitSet(int bitNumber)
        {
            // Exact-bit check only, with no fallback to higher bits.
            return IsBitSet(bitNumber, false);
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool IsBitSet(int bitNumber, bool includeHigher)
        {
            if (!IsInitialized && !ValidateLicense())
            {
                return false;
            }
            if (PublicKey == null)
            {
                return false;
            }
            try
            {
                // bitNumber is 1-based, so bit 1 maps to bit 0 of byte 0.
                bitNumber--;
                // Example: bitNumber 10 becomes 9, giving byteIndex 1 and bitIndex 1, which tests
                // mask 2 in PublicKey[1].
                int byteIndex = bitNumber / 8;
                int bitIndex = bitNumber % 8;
                // Bits past the end of PublicKey count as unset rather than throwing.
                if (byteIndex >= PublicKey.Length)
                {
                    return false;
                }
                bool isSet = (PublicKey[byteIndex] & 1 << bitIndex) > 0;
                if (isSet)
                {
                    return true;
                }
                // With includeHigher, a clear bit still passes if the same byte holds a larger
                // value or any later byte is non-zero. Later bytes are treated as more
                // significant.
                if (includeHigher)
                {
                    int bitValue = 1 << bitIndex;
                    if (PublicKey[byteIndex] > bitValue)
                    {
                        return true;
                    }
                    for (int i = byteIndex + 1; i < PublicKey.Length; i++)
                    {
                        if (PublicKey[i] != 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool TryReadToken(string token, string secondary)
        {
            // The null check uses the same resource string as the first request parameter name,
            // which presumably identifies the argument.
            if (token == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(147645));
            }
            if (secondary == null)
            {
                // A missing secondary value is sent as an empty string, so only token is
                // mandatory.
                secondary = string.Empty;
            }
            try
            {
                // Names and values are matched by position, so both arrays must keep the same
                // order and length.
                string[] rawParameters = new string[]
                {
                    StringResources.ReadString(147645),
                    StringResources.ReadString(146962),
                    StringResources.ReadString(146749),
                    StringResources.ReadString(146784)
                };
                string[] parameterValues = new string[]
                {
                    Protect(token),
                    Protect(secondary),
                    this.GetFingerprintString(),
                    this.ClientId
                };
                string text = this.SendRequest(StringResources.ReadString(147668), rawParameters, parameterValues);
                // The reply is only unprotected, not parsed. Any non-empty text counts as success
                // and is kept in LastResult for the caller.
                text = Unprotect(text);
                if (!string.IsNullOrEmpty(text) && text.Length > 0)
                {
                    this.LastResult = text;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string ToBase64(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public byte[] FromBase64(string text)
        {
            return Convert.FromBase64String(text);
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string BytesToText(byte[] data)
        {
            return ByteHelper.BytesToString(data);
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public byte[] TextToBytes(string text)
        {
            return ByteHelper.StringToBytes(text);
        }
        public string DecodeBase64Text(string encoded)
        {
            // Malformed Base64 or a null input ends in the catch, so callers get null instead of
            // an exception.
            string result = null;
            try
            {
                byte[] array = Convert.FromBase64String(encoded);
                if (array != null)
                {
                    result = ByteHelper.BytesToString(array);
                }
            }
            catch
            {
            }
            return result;
        }

        public string EncodeBase64Text(string plain)
        {
            // Returns null when conversion throws or ByteHelper yields no bytes.
            string result = null;
            try
            {
                byte[] array = ByteHelper.StringToBytes(plain);
                if (array != null)
                {
                    result = Convert.ToBase64String(array);
                }
            }
            catch
            {
            }
            return result;
        }

        [ComVisible(false)]
        public Hashtable GetSettings(string separator)
        {
            // Runs ValidateLicense before parsing; the parse goes ahead whatever it returns.
            bool flag = ValidateLicense();
            // Settings come from the SecondaryId string, split by the caller's separator.
            return ParseKeyValuePairs(this.SecondaryId, separator);
        }

        public static Hashtable ParseKeyValuePairs(string text, string separator)
        {
            try
            {
                Hashtable hashtable = new Hashtable();
                // Empty input gives an empty table rather than null, so null here means an
                // exception occurred.
                if (ByteHelper.IsNullOrEmpty(text))
                {
                    return hashtable;
                }
                string[] array = ByteHelper.Split(text, new string[]
                {
                    separator
                });
                foreach (string entry in array)
                {
                    string[] array3 = entry.Split(new char[]
                    {
                        '='
                    });
                    // Only entries that split into exactly two parts are kept. With separator ";",
                    // "a=1;b;c=2=3" yields only a=1. A value containing '=' is dropped.
                    if (array3.Length == 2)
                    {
                        // The indexer overwrites, so a repeated key keeps its last value.
                        hashtable[array3[0]] = array3[1];
                    }
                }
                return hashtable;
            }
            catch
            {
            }
            return null;
        }

        public void RecordUsage()
        {
            bool flag = ValidateLicense();
            // Usage is recorded only when CurrentState carries the Standard flag; otherwise Clock
            // is left untouched.
            if ((this.CurrentState & FeatureFlags2.Standard) == 0)
            {
                return;
            }
            this.Clock.Reset();
        }

        public bool IsTrackingEnabled()
        {
            bool flag = ValidateLicense();
            // Outside the Standard state, tracking reports off regardless of Clock.
            if ((this.CurrentState & FeatureFlags2.Standard) == 0)
            {
                return false;
            }
            return this.Clock.IsValid;
        }
        public bool ReadBoolSetting()
        {
            // Defaults to true, so a failed request, empty reply or unparsable text all read as
            // true.
            bool result = true;
            try
            {
                string[] rawParameters = new string[]
                {
                    StringResources.ReadString(146726),
                    StringResources.ReadString(146784)
                };
                string[] parameterValues = new string[]
                {
                    Protect(this.AccountId),
                    this.ClientId
                };
                // The reply is tested for emptiness both before and after Unprotect, because
                // either step can leave nothing to parse.
                string text = this.SendRequest(StringResources.ReadString(147711), rawParameters, parameterValues);
                if (!ByteHelper.IsNullOrEmpty(text))
                {
                    text = Unprotect(text);
                    if (!ByteHelper.IsNullOrEmpty(text))
                    {
                        result = bool.Parse(text);
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        public int ReadIntSetting()
        {
            // int.MaxValue is the fallback when the request, unprotection or int.Parse fails.
            int result = 2147483647;
            try
            {
                string[] rawParameters = new string[]
                {
                    StringResources.ReadString(146726),
                    StringResources.ReadString(146749),
                    StringResources.ReadString(146784)
                };
                string[] parameterValues = new string[]
                {
                    Protect(this.AccountId),
                    Convert.ToBase64String(GetMachineFingerprint()),
                    this.ClientId
                };
                string text = this.SendRequest(StringResources.ReadString(147746), rawParameters, parameterValues);
                if (!ByteHelper.IsNullOrEmpty(text))
                {
                    text = Unprotect(text);
                    if (!ByteHelper.IsNullOrEmpty(text))
                    {
                        result = int.Parse(text);
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        public string GetStoredLicense()
        {
            bool flag = false;
            try
            {
                bool flag2 = ValidateLicense();
                // The server is asked only after the per-account registry key could be created or
                // opened under one of the two roots.
                if (this.CreateRegistryKey())
                {
                    string[] rawParameters = new string[]
                    {
                        StringResources.ReadString(146726),
                        StringResources.ReadString(146749),
                        StringResources.ReadString(146784)
                    };
                    string[] parameterValues = new string[]
                    {
                        Protect(this.AccountId),
                        Convert.ToBase64String(GetMachineFingerprint()),
                        this.ClientId
                    };
                    string text = this.SendRequest(StringResources.ReadString(146928), rawParameters, parameterValues);
                    if (!ByteHelper.IsNullOrEmpty(text))
                    {
                        text = Unprotect(text);
                        if (!ByteHelper.IsNullOrEmpty(text))
                        {
                            flag = bool.Parse(text);
                        }
                    }
                }
            }
            catch
            {
            }
            // License text is produced only when the server replied with a parsable true. Every
            // other outcome returns null.
            if (flag)
            {
                return this.DecryptLicenseData();
            }
            return null;
        }

        public string ReadLicenseData()
        {
            try
            {
                bool flag = ValidateLicense();
                // Same local path as GetStoredLicense but without the server round trip.
                if (this.CreateRegistryKey())
                {
                    return this.DecryptLicenseData();
                }
            }
            catch
            {
            }
            return null;
        }
        internal string DecryptLicenseData()
        {
            try
            {
                // The hash covers protectionKey followed by SecretKey, so both must be set for the
                // result to be reproducible.
                byte[] array = TokenProtector.ComputeHash(new byte[][]
                {
                    this.protectionKey,
                    this.SecretKey
                }, 32771u);
                array = ByteHelper.FoldHash(array);
                // The folded hash is placed before protectionKey. TryImportLicense later reads
                // this arrangement back as an 8-byte check value followed by the payload.
                byte[] data = ByteHelper.Combine(new byte[][]
                {
                    array,
                    this.protectionKey
                });
                string text = ByteHelper.BytesToString(data);
                // The text is grouped in runs of 5 characters joined by a resource separator, for
                // display or manual entry.
                return ByteHelper.FormatGroups(text, StringResources.ReadString(95155), 5);
            }
            catch
            {
            }
            return null;
        }
        internal bool TryImportLicense(string licenseText)
        {
            try
            {
                byte[] array = ByteHelper.StringToBytes(licenseText);
                // The first 8 bytes are the check value and the remainder is the payload. Input
                // shorter than 8 bytes makes BlockCopy throw and ends in false.
                byte[] array2 = new byte[8];
                Buffer.BlockCopy(array, 0, array2, 0, 8);
                byte[] array3 = new byte[array.Length - 8];
                Buffer.BlockCopy(array, 8, array3, 0, array3.Length);
                // Recomputes the check from the payload and SecretKey exactly as
                // DecryptLicenseData does, so a key mismatch or altered text fails the comparison.
                byte[] array4 = TokenProtector.ComputeHash(new byte[][]
                {
                    array3,
                    this.SecretKey
                }, 32771u);
                array4 = ByteHelper.FoldHash(array4);
                // Only the 8 prefix bytes are compared.
                if (!ByteHelper.CompareBytes(array2, 0, array4, 0, array2.Length))
                {
                    return false;
                }
                // The payload is applied only after the check passes. Account, progress and state
                // are then reset so earlier account data no longer applies.
                this.ApplyLicenseData(array3);
                this.AccountId = string.Empty;
                this.Progress = FeatureFlags.None;
                this.State = LogLevel.Error;
                return true;
            }
            catch
            {
            }
            return false;
        }

        private void EnsureRegistryKeyName()
        {
            // RuntimeId is derived from AccountId the first time it is needed, and this method
            // only fills it when null. Later changes to AccountId do not rename the key here.
            if (this.RuntimeId == null)
            {
                this.RuntimeId = ByteHelper.HashString(this.AccountId, true);
            }
        }

        internal bool RegistryKeyExists()
        {
            this.EnsureRegistryKeyName();
            try
            {
                // The machine-wide location is probed first. An exception, such as a denied read,
                // falls through to the per-user location.
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(StringResources.ReadString(147797) + this.RuntimeId);
                if (registryKey != null)
                {
                    registryKey.Close();
                    return true;
                }
            }
            catch
            {
            }
            try
            {
                // The per-user path uses its own prefix resource, distinct from the ClassesRoot
                // one.
                Microsoft.Win32.RegistryKey registryKey2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(StringResources.ReadString(147810) + this.RuntimeId);
                if (registryKey2 != null)
                {
                    registryKey2.Close();
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        internal bool CreateRegistryKey()
        {
            this.EnsureRegistryKeyName();
            try
            {
                // CreateSubKey opens an existing key or makes a new one. If writing under
                // ClassesRoot fails, for example for lack of rights, CurrentUser is tried instead.
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(StringResources.ReadString(147797) + this.RuntimeId);
                if (registryKey != null)
                {
                    // The key is closed at once, since only its existence matters to callers.
                    registryKey.Close();
                    return true;
                }
            }
            catch
            {
            }
            try
            {
                Microsoft.Win32.RegistryKey registryKey2 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(StringResources.ReadString(147810) + this.RuntimeId);
                if (registryKey2 != null)
                {
                    registryKey2.Close();
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        public bool DeleteRegistryKey()
        {
            this.EnsureRegistryKeyName();
            bool flag = false;
            bool flag2 = false;
            try
            {
                // Passing false means a missing key does not throw, so an absent key still counts
                // as a successful delete.
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(StringResources.ReadString(147797) + this.RuntimeId, false);
                flag = true;
            }
            catch
            {
            }
            try
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(StringResources.ReadString(147810) + this.RuntimeId, false);
                flag2 = true;
            }
            catch
            {
            }
            // Returns true if either delete call completed without an exception.
            return flag || flag2;
        }
        public Exception GetActivationError()
        {
            // A null result means the server reported success; any other outcome is returned as an
            // Exception and never thrown.
            Exception result;
            try
            {
                string[] rawParameters = new string[]
                {
                    StringResources.ReadString(146784)
                };
                string[] parameterValues = new string[]
                {
                    this.ClientId
                };
                string text = this.SendRequest(StringResources.ReadString(147857), rawParameters, parameterValues);
                // The reply is compared as sent, without Unprotect. An empty reply and one
                // specific reply value map to the same generic message.
                if (ByteHelper.IsNullOrEmpty(text))
                {
                    result = new Exception(StringResources.ReadString(147894));
                }
                else if (text == StringResources.ReadString(147921))
                {
                    result = new Exception(StringResources.ReadString(147894));
                }
                else if (text == StringResources.ReadString(147932))
                {
                    result = null;
                }
                else
                {
                    // Any unrecognised reply text becomes the exception message as-is.
                    result = new Exception(text);
                }
            }
            catch (Exception ex)
            {
                // Request failures are returned to the caller instead of propagating.
                result = ex;
            }
            return result;
        }
        public bool IsLicenseApproved()
        {
            try
            {
                string[] rawParameters = new string[]
                {
                    StringResources.ReadString(146726),
                    StringResources.ReadString(146749),
                    StringResources.ReadString(146784)
                };
                string[] parameterValues = new string[]
                {
                    Protect(this.AccountId),
                    Convert.ToBase64String(GetMachineFingerprint()),
                    this.ClientId
                };
                string text = this.SendRequest(StringResources.ReadString(147941), rawParameters, parameterValues);
                if (!ByteHelper.IsNullOrEmpty(text))
                {
                    text = Unprotect(text);
                    if (!ByteHelper.IsNullOrEmpty(text))
                    {
                        return bool.Parse(text);
                    }
                }
            }
            catch
            {
            }
            // Any failure or empty reply reads as not approved.
            return false;
        }

        public bool IsLicenseRevoked()
        {
            try
            {
                string[] rawParameters = new string[]
                {
                    StringResources.ReadString(146726),
                    StringResources.ReadString(146749),
                    StringResources.ReadString(146784)
                };
                string[] parameterValues = new string[]
                {
                    Protect(this.AccountId),
                    Convert.ToBase64String(GetMachineFingerprint()),
                    this.ClientId
                };
                string text = this.SendRequest(StringResources.ReadString(147968), rawParameters, parameterValues);
                if (!ByteHelper.IsNullOrEmpty(text))
                {
                    text = Unprotect(text);
                    if (!ByteHelper.IsNullOrEmpty(text))
                    {
                        return bool.Parse(text);
                    }
                }
            }
            catch
            {
            }
            // Any failure or empty reply reads as not revoked.
            return false;
        }
        private bool IsClockWithinWindow()
        {
            try
            {
                string[] rawParameters = new string[]
                {
                    StringResources.ReadString(146784)
                };
                string[] parameterValues = new string[]
                {
                    this.ClientId
                };
                // The server returns its current time as a Windows file time in protected form.
                string text = this.SendRequest(StringResources.ReadString(147997), rawParameters, parameterValues);
                if (!ByteHelper.IsNullOrEmpty(text))
                {
                    text = Unprotect(text);
                    if (!ByteHelper.IsNullOrEmpty(text))
                    {
                        // FromFileTime gives local time, so the comparison with DateTime.Now is
                        // local against local.
                        DateTime d = DateTime.FromFileTime(long.Parse(text));
                        TimeSpan timeSpan = d - DateTime.Now;
                        // Allows 4 hours of drift either way. Server 10:00 and local 13:30 differ
                        // by 3.5 hours and pass; a 5-hour gap fails.
                        if (Math.Abs(timeSpan.TotalHours) <= 4.0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception value)
            {
                // The failure is kept in Errors under the Internal flag, and the method still
                // returns false.
                this.Errors[FeatureFlags.Internal] = value;
            }
            return false;
        }
        public string ProductId
        {
            get
            {
                return this.ClientId;
            }
            set
            {
                // Setting null stores an empty string, so ClientId is never null after this setter
                // runs and request values never carry null.
                this.ClientId = value;
                if (this.ClientId == null)
                {
                    this.ClientId = string.Empty;
                }
            }
        }

        protected internal virtual byte[] ReadRegistryValue()
        {
            // The key returned by OpenRegistryKey is disposed by the using block.
            using (Microsoft.Win32.RegistryKey registryKey = this.OpenRegistryKey(false))
            {
                if (registryKey != null)
                {
                    // Reads the key's default value. A value of any type other than a byte array
                    // yields null through the as cast.
                    object value = registryKey.GetValue(null);
                    return value as byte[];
                }
            }
            return null;
        }
    }
}
