/*
 * Packs a licence record into a byte array in two passes. The first pass walks the flags word in
 * CurrentState to total the buffer size and to build the variable-length pieces: texts, the
 * assembly identity block and a sealed digest. The second pass writes each flagged field at a
 * running offset. The Identity and LenientMode setters turn bits in that shared word on or off
 * before initialisation, and Serialize reads the same bits to decide the layout. CopyFrom2 clones
 * a record and takes over the source's linked objects.
 */
namespace App.Reporting {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security;
    using System.Text;
    using System.IO;
    
    
    public partial class ComStateStore {
        
        /// <summary>
        /// Returns an exactly sized buffer: the flags word comes first and each other field is
        /// present only when its bit is set. Each sizing branch must reserve exactly what the
        /// writing pass later copies. Example: with only Read and Reject set the result is 4 + 4 +
        /// 8 = 16 bytes.
        /// </summary>
        internal byte[] Serialize() {
            byte[] secondaryIdBytes = null;
            // Four bytes are always reserved for the flags word, which is written at offset 0.
            int size = 4;
            if (((CurrentState & FeatureFlags2.Read) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Read);
                size = (size + 4);
            }
            // Digest branch: the record is serialised again with a temporary flag set, and the
            // inner output is sealed with SecretKey to produce Salt.
            if (((CurrentState & FeatureFlags2.Delete) 
                        != 0)) {
                FeatureFlags2 savedState;
                byte[] unsignedData;
                savedState = CurrentState;
                // -3 is ~2 and -9 is ~8, so these masks clear the bits worth 2 and 8, for the
                // inner pass only.
                CurrentState = (CurrentState 
                            & ((FeatureFlags2)(-3)));
                CurrentState = (CurrentState 
                            & ((FeatureFlags2)(-9)));
                CurrentState = (CurrentState 
                            | FeatureFlags2.Execute);
                // Salt is computed only while it is null and is then reused as is. Field changes
                // made afterwards are not reflected in it unless Salt is cleared first.
                if ((this.Salt == null)) {
                    unsignedData = this.Serialize();
                    this.Salt = TokenProtector.Seal(this.SecretKey, unsignedData);
                }
                // Restoring the saved word undoes the temporary mask changes before the outer pass
                // continues. Delete stays set so that the sealed bytes are written in the second
                // pass.
                CurrentState = (savedState | FeatureFlags2.Delete);
                size = (size + this.Salt.Length);
            }
            if (((CurrentState & FeatureFlags2.Admin) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Admin);
                size = (size + 8);
            }
            if (((CurrentState & FeatureFlags2.Export) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Export);
                size = (size + 8);
            }
            if (((CurrentState & FeatureFlags2.Import) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Import);
                // Two extra bytes hold the payload length, which is written ahead of the blob.
                size = (size + (this.PayloadBlob.Length + 2));
            }
            if (((CurrentState & FeatureFlags2.Print) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Print);
                // The text is stored as a 2-byte length followed by its UTF-8 bytes, so "abc"
                // becomes 5 bytes: the length 3, then the three bytes. The piece is built here
                // because its size depends on the encoded length, not the character count.
                byte[] idBytes = System.Text.Encoding.UTF8.GetBytes(this.SecondaryId);
                byte[] idLength = System.BitConverter.GetBytes(((ushort)(idBytes.Length)));
                secondaryIdBytes = new byte[(idBytes.Length + 2)];
                idLength.CopyTo(secondaryIdBytes, 0);
                idBytes.CopyTo(secondaryIdBytes, 2);
                size = (size + secondaryIdBytes.Length);
            }
            if (((CurrentState & FeatureFlags2.Share) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Share);
                // Share, Archive, Comment, Restore, Hide, Pin and Notify each reserve 2 bytes. The
                // values written for them later must therefore be 16-bit, or they will not fit the
                // reserved space.
                size = (size + 2);
            }
            if (((CurrentState & FeatureFlags2.Archive) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Archive);
                size = (size + 2);
            }
            if (((CurrentState & FeatureFlags2.Comment) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Comment);
                size = (size + 2);
            }
            if (((CurrentState & FeatureFlags2.Restore) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Restore);
                size = (size + 2);
            }
            if (((CurrentState & FeatureFlags2.Lock) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Lock);
                // Lock reserves a single byte, and the cast below keeps only the low byte of
                // ByteValue.
                size = (size + 1);
            }
            if (((CurrentState & FeatureFlags2.Hide) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Hide);
                size = (size + 2);
            }
            if (((CurrentState & FeatureFlags2.Pin) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Pin);
                size = (size + 2);
            }
            if (((CurrentState & FeatureFlags2.Notify) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Notify);
                size = (size + 2);
            }
            byte[] assemblyData = null;
            if (((CurrentState & FeatureFlags2.Sync) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Sync);
                // AssemblyFlags is rebuilt from scratch on every call, so it always describes the
                // identity as it is now.
                this.AssemblyFlags = PermissionFlags.None;
                if ((this.AssemblyIdentity != null)) {
                    if ((ByteHelper.IsNullOrEmpty(this.AssemblyIdentity.Name) 
                                == false)) {
                        this.AssemblyFlags = (this.AssemblyFlags 
                                    | PermissionFlags.Read);
                    }
                    // A version component counts only when it lies in the range 0 to int.MaxValue
                    // - 1. System.Version reports -1 for Build and Revision when they were not
                    // given, so version "1.2" sets Write and Execute but not Delete or Share.
                    if ((this.AssemblyIdentity.Version.Major < int.MaxValue)) {
                        if ((this.AssemblyIdentity.Version.Major >= 0)) {
                            this.AssemblyFlags = (this.AssemblyFlags 
                                        | PermissionFlags.Write);
                        }
                    }
                    if ((this.AssemblyIdentity.Version.Minor < int.MaxValue)) {
                        if ((this.AssemblyIdentity.Version.Minor >= 0)) {
                            this.AssemblyFlags = (this.AssemblyFlags 
                                        | PermissionFlags.Execute);
                        }
                    }
                    if ((this.AssemblyIdentity.Version.Build < int.MaxValue)) {
                        if ((this.AssemblyIdentity.Version.Build >= 0)) {
                            this.AssemblyFlags = (this.AssemblyFlags 
                                        | PermissionFlags.Delete);
                        }
                    }
                    if ((this.AssemblyIdentity.Version.Revision < int.MaxValue)) {
                        if ((this.AssemblyIdentity.Version.Revision >= 0)) {
                            this.AssemblyFlags = (this.AssemblyFlags 
                                        | PermissionFlags.Share);
                        }
                    }
                    if ((ByteHelper.IsNullOrEmpty(this.AssemblyIdentity.GetPublicKeyToken()) 
                                == false)) {
                        this.AssemblyFlags = (this.AssemblyFlags 
                                    | PermissionFlags.Manage);
                    }
                }
                // The block is a flags byte followed by only the parts it marks. With no identity
                // it is a single zero byte.
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream, System.Text.Encoding.UTF8);
                writer.Write(((byte)(this.AssemblyFlags)));
                if (((this.AssemblyFlags & PermissionFlags.Read) 
                            != 0)) {
                    // BinaryWriter writes the name as a 7-bit encoded length prefix followed by
                    // its UTF-8 bytes. Example: name "Abc" with version 1.2 and no token gives 1 +
                    // 1 + 3 + 4 + 4 = 13 bytes.
                    writer.Write(this.AssemblyIdentity.Name);
                }
                if (((this.AssemblyFlags & PermissionFlags.Write) 
                            != 0)) {
                    writer.Write(this.AssemblyIdentity.Version.Major);
                }
                if (((this.AssemblyFlags & PermissionFlags.Execute) 
                            != 0)) {
                    writer.Write(this.AssemblyIdentity.Version.Minor);
                }
                if (((this.AssemblyFlags & PermissionFlags.Delete) 
                            != 0)) {
                    writer.Write(this.AssemblyIdentity.Version.Build);
                }
                if (((this.AssemblyFlags & PermissionFlags.Share) 
                            != 0)) {
                    writer.Write(this.AssemblyIdentity.Version.Revision);
                }
                if (((this.AssemblyFlags & PermissionFlags.Manage) 
                            != 0)) {
                    // The token is written as raw bytes with no length prefix, and it is the last
                    // item of the block.
                    byte[] token = this.AssemblyIdentity.GetPublicKeyToken();
                    if ((token == null)) {
                        token = new byte[0];
                    }
                    writer.Write(token);
                }
                // The stream contents are copied out before the writer is closed.
                assemblyData = stream.ToArray();
                size = (size + assemblyData.Length);
                writer.Close();
            }
            byte[] textBytes = null;
            if (((CurrentState & FeatureFlags2.Compress) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Compress);
                // Uses the same length-prefixed UTF-8 layout as the secondary id.
                byte[] textData = System.Text.Encoding.UTF8.GetBytes(this.TextValue);
                byte[] textLength = System.BitConverter.GetBytes(((ushort)(textData.Length)));
                textBytes = new byte[(textData.Length + 2)];
                textLength.CopyTo(textBytes, 0);
                textData.CopyTo(textBytes, 2);
                size = (size + textBytes.Length);
            }
            if (((CurrentState & FeatureFlags2.Index) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Index);
                // One byte holds the key length and precedes the key bytes.
                size = (size + (this.PublicKey.Length + 1));
            }
            if (((CurrentState & FeatureFlags2.Reject) 
                        != 0)) {
                CurrentState = (CurrentState 
                            | FeatureFlags2.Reject);
                size = (size + 8);
            }
            // Second pass: fields are written in a fixed order that differs from the sizing pass.
            // For example, the limit values come before the secondary id, and the digest follows
            // them. This order, not the one above, is the byte layout.
            byte[] buffer = new byte[size];
            int offset = 0;
            // The flags word is written first so that a reader knows which fields follow.
            // BitConverter uses the machine's byte order for every field.
            byte[] chunk = System.BitConverter.GetBytes(((int)(CurrentState)));
            chunk.CopyTo(buffer, offset);
            offset = (offset + 4);
            if (((CurrentState & FeatureFlags2.Read) 
                        != 0)) {
                chunk = System.BitConverter.GetBytes(((int)(this.Attributes)));
                chunk.CopyTo(buffer, offset);
                offset = (offset + 4);
            }
            if (((CurrentState & FeatureFlags2.Admin) 
                        != 0)) {
                // Dates are stored as 8-byte FILETIME values, which count 100-nanosecond intervals
                // in UTC. ToFileTime throws for times too early to represent.
                chunk = System.BitConverter.GetBytes(this.CreatedAt.ToFileTime());
                chunk.CopyTo(buffer, offset);
                offset = (offset + 8);
            }
            if (((CurrentState & FeatureFlags2.Export) 
                        != 0)) {
                chunk = System.BitConverter.GetBytes(this.ExpiresAt.ToFileTime());
                chunk.CopyTo(buffer, offset);
                offset = (offset + 8);
            }
            if (((CurrentState & FeatureFlags2.Import) 
                        != 0)) {
                // The length prefix is written as a 16-bit signed value.
                chunk = System.BitConverter.GetBytes(((short)(this.PayloadBlob.Length)));
                chunk.CopyTo(buffer, offset);
                offset = (offset + 2);
                this.PayloadBlob.CopyTo(buffer, offset);
                offset = (offset + this.PayloadBlob.Length);
            }
            // The Comment limit is written before the Archive limit although it was sized after
            // it. The offsets still agree because both take 2 bytes.
            if (((CurrentState & FeatureFlags2.Share) 
                        != 0)) {
                chunk = System.BitConverter.GetBytes(this.InstanceLimitValue);
                chunk.CopyTo(buffer, offset);
                offset = (offset + 2);
            }
            if (((CurrentState & FeatureFlags2.Comment) 
                        != 0)) {
                chunk = System.BitConverter.GetBytes(this.ProductLimitValue);
                chunk.CopyTo(buffer, offset);
                offset = (offset + 2);
            }
            if (((CurrentState & FeatureFlags2.Archive) 
                        != 0)) {
                chunk = System.BitConverter.GetBytes(this.SessionLimitValue);
                chunk.CopyTo(buffer, offset);
                offset = (offset + 2);
            }
            if (((CurrentState & FeatureFlags2.Restore) 
                        != 0)) {
                chunk = System.BitConverter.GetBytes(this.ComponentLimitValue);
                chunk.CopyTo(buffer, offset);
                offset = (offset + 2);
            }
            if (((CurrentState & FeatureFlags2.Lock) 
                        != 0)) {
                buffer[offset] = ((byte)(this.ByteValue));
                offset = (offset + 1);
            }
            if (((CurrentState & FeatureFlags2.Hide) 
                        != 0)) {
                chunk = System.BitConverter.GetBytes(this.ProcessorLimitValue);
                chunk.CopyTo(buffer, offset);
                offset = (offset + 2);
            }
            if (((CurrentState & FeatureFlags2.Pin) 
                        != 0)) {
                chunk = System.BitConverter.GetBytes(this.DaysLimitValue);
                chunk.CopyTo(buffer, offset);
                offset = (offset + 2);
            }
            if (((CurrentState & FeatureFlags2.Notify) 
                        != 0)) {
                chunk = System.BitConverter.GetBytes(this.ModeCode);
                chunk.CopyTo(buffer, offset);
                offset = (offset + 2);
            }
            if (((CurrentState & FeatureFlags2.Print) 
                        != 0)) {
                // secondaryIdBytes is non-null only when Print was set during the sizing pass,
                // which is the same condition tested here.
                secondaryIdBytes.CopyTo(buffer, offset);
                offset = (offset + secondaryIdBytes.Length);
            }
            if (((CurrentState & FeatureFlags2.Delete) 
                        != 0)) {
                // Salt is the sealed inner serialisation prepared in the sizing pass.
                this.Salt.CopyTo(buffer, offset);
                offset = (offset + this.Salt.Length);
            }
            if (((CurrentState & FeatureFlags2.Sync) 
                        != 0)) {
                assemblyData.CopyTo(buffer, offset);
                offset = (offset + assemblyData.Length);
            }
            if (((CurrentState & FeatureFlags2.Compress) 
                        != 0)) {
                textBytes.CopyTo(buffer, offset);
                offset = (offset + textBytes.Length);
            }
            if (((CurrentState & FeatureFlags2.Index) 
                        != 0)) {
                buffer[offset] = ((byte)(this.PublicKey.Length));
                offset = (offset + 1);
                this.PublicKey.CopyTo(buffer, offset);
                offset = (offset + this.PublicKey.Length);
            }
            if (((CurrentState & FeatureFlags2.Reject) 
                        != 0)) {
                // Duration is stored as its tick count in 8 bytes.
                chunk = System.BitConverter.GetBytes(this.Duration.Ticks);
                chunk.CopyTo(buffer, offset);
                offset = (offset + 8);
            }
            // offset now equals size when every branch wrote exactly what it reserved.
            return buffer;
        }
        
        /// <summary>
        /// Identity can be read at any time, after ValidateLicense runs, but can be set only before
        /// initialisation. Setting it also toggles Sync, which decides whether Serialize emits the
        /// assembly block.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public System.Reflection.AssemblyName Identity {
            get {
                this.ValidateLicense();
                return this.AssemblyIdentity;
            }
            set {
                if ((this.IsInitialized == true)) {
                    // Once IsInitialized is true the identity is fixed, and any set throws, even
                    // one that assigns the same value.
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                this.AssemblyIdentity = value;
                // A null identity clears Sync, so Serialize writes no assembly block. Any non-null
                // identity sets Sync, even one with an empty name.
                if ((value == null)) {
                    CurrentState = (CurrentState 
                                & ~FeatureFlags2.Sync);
                }
                else {
                    CurrentState = (CurrentState 
                                | FeatureFlags2.Sync);
                }
            }
        }
        
        /// <summary>
        /// Reports whether the Sync bit is set; the Identity setter turns that bit on for a
        /// non-null value and off for null.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public bool HasAssemblyName {
            get {
                this.ValidateLicense();
                return ((CurrentState & FeatureFlags2.Sync) 
                        != 0);
            }
        }
        
        /// <summary>
        /// LenientMode maps onto the Cache bit of the flags word. Like Identity, it can be changed
        /// only before initialisation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public bool LenientMode {
            get {
                // ValidateLicense runs before the bit is read, as in the other getters.
                bool valid = this.ValidateLicense();
                return ((CurrentState & FeatureFlags2.Cache) 
                        != 0);
            }
            set {
                if ((this.IsInitialized == true)) {
                    throw new System.InvalidOperationException(StringResources.ReadString(146100));
                }
                if ((value == false)) {
                    CurrentState = (CurrentState 
                                & ~FeatureFlags2.Cache);
                }
                else {
                    CurrentState = (CurrentState 
                                | FeatureFlags2.Cache);
                }
            }
        }
        
        /// <summary>
        /// Stores the value in AssemblyCache with no validation and no initialisation guard, unlike
        /// Identity.
        /// </summary>
        public System.Reflection.Assembly LoadedAssembly {
            get {
                return this.AssemblyCache;
            }
            set {
                this.AssemblyCache = value;
            }
        }
        
        /// <summary>
        /// Copies the source through CopyFrom, then copies the account, links and progress.
        /// primaryLink and session are shared with the source, but their License back-reference is
        /// re-pointed to this copy. The context and the left and right links are moved, so the
        /// source no longer holds them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public virtual void CopyFrom2(ComStateStore source) {
            // CopyFrom runs first, so the assignments after it decide the final values of the
            // members they set.
            this.CopyFrom(source);
            this.AccountId = source.AccountId;
            this.primaryLink = source.primaryLink;
            if ((this.primaryLink != null)) {
                // After this assignment, primaryLink.License no longer refers to the source.
                this.primaryLink.License = this;
            }
            this.session = source.session;
            if ((this.session != null)) {
                this.session.store = this;
            }
            this.Progress = source.Progress;
            // Called last. Afterwards the source's context and links are null, so a second
            // CopyFrom2 from the same source transfers nulls.
            this.TransferLinks(source);
        }
        
        /// <summary>
        /// Moves rather than copies: each reference is handed to this instance and cleared on
        /// other, so only one of the two holds it afterwards.
        /// </summary>
        private void TransferLinks(ComStateStore other) {
            this.context = other.context;
            other.context = null;
            this.leftLink = other.leftLink;
            other.leftLink = null;
            this.rightLink = other.rightLink;
            other.rightLink = null;
        }
    }
}
