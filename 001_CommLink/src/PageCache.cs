using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace CommLink
{
    /// <summary>
    /// Keeps every session in two maps, by its assigned address and by its peer address; AddEntry
    /// and RemoveEntry update both maps together so they stay in step.
    /// </summary>
    public class PageCache
    {
        #region fields
        private IDictionary<uint, Session> byAddress = new Dictionary<uint, Session>();
        private IDictionary<uint, Session> byPeerAddress = new Dictionary<uint, Session>();

        //the next vendor ID to assign to a device
        private uint nextId = 0xC00000;

        #endregion

        //=================================================================================
        #region constructors
        public PageCache()
        {
        }
        #endregion
        //=================================================================================
        #region Methods
        //=================================================================================
        /// <summary>
        /// Adds the device login info.
        /// </summary>
        /// <param name="peerAddress">The peer address.</param>
        /// <param name="payload">The device object.</param>
        /// <param name="codec">The client ID.</param>
        /// <param name="existing">The entry that was replaced, if any.</param>
        /// <exception cref="System.ArgumentNullException">
        /// cp1
        /// or
        /// d2
        /// </exception>
        public Session AddEntry(uint peerAddress, IPacketPayload payload, IPacketCodec codec, out Session existing)
        {
            if (payload == null)
                throw new ArgumentNullException( "cp1" );
            if( codec == null )
                throw new ArgumentNullException( "d2" );

            // The ID is assigned before an old entry for the same peer is removed, so the new
            // session never reuses the ID of the session it replaces.
            uint address = AssignId();
            Session session = new Session(address, peerAddress, payload, codec);

            // Only one session per peer address is kept; the earlier one is removed and returned
            // through existing, and existing is null when no session was present.
            if (byPeerAddress.TryGetValue(peerAddress, out existing))
            {
                RemoveEntry(existing);
            }
            // Add throws on a duplicate key, which cannot happen here because the peer entry was
            // just removed and AssignId skips addresses already in use.
            byPeerAddress.Add(peerAddress, session);
            byAddress.Add(session.Address, session);

            if( PageCache.log.IsDebugEnabled )
                PageCache.log.Debug( "AddBySAN ad.vendorAssignedID=" + session.AddressHex + " ad.cp1=" + session.PeerAddressHex + " vendorAssignedID.Count=" + byPeerAddress.Count + " tcpContactPoint.Count=" + byAddress.Count );

            return session;
        }

        /// <summary>
        /// Gets the device login info.
        /// </summary>
        /// <param name="address">The vendor assigned ID.</param>
        /// <returns></returns>
        public Session FindByHash(uint address)
        {
            Session c = null;
            // Returns null when no session has that address.
            byAddress.TryGetValue(address, out c);
            return c;
        }

        /// <summary>
        /// Gets the device login info.
        /// </summary>
        /// <param name="peerAddress">The peer address.</param>
        /// <returns></returns>
        public Session FindById(uint peerAddress)
        {
            Session c = null;
            byPeerAddress.TryGetValue(peerAddress, out c);
            return c;
        }
        
        /// <summary>
        /// Gets the last assigned ID.
        /// </summary>
        /// <value>
        /// The last assigned ID.
        /// </value>
        public uint NextId
        {
            // Holds the most recently assigned ID, not the next one to be given out.
            get { return nextId; }
        }



        //=================================================================================
        /// <summary>
        /// Removes the device login info.
        /// </summary>
        /// <param name="di">The di.</param>
        /// <exception cref="System.ArgumentNullException">
        /// di
        /// </exception>
        /// <exception cref="System.Exception">
        /// Could not find entry for  + di.TCPContactPoint + \t VendorAssigned ID= + di.vendorAssignedID
        /// </exception>
        public void RemoveEntry(Session di)
        {
            if( di == null )
                throw new ArgumentNullException( "di" );
            // Both maps are checked for this very session before either is changed, so a throw
            // leaves the two maps in agreement.
            Session cur;
            if( !byPeerAddress.TryGetValue( di.PeerAddress, out cur ) || !object.ReferenceEquals( cur, di ) )
                throw new Exception( "Could not find entry for " + di.PeerAddressHex + "\t VendorAssigned ID=" + di.AddressHex );
            if( !byAddress.TryGetValue( di.Address, out cur ) || !object.ReferenceEquals( cur, di ) )
                throw new Exception( "Could not find entry for " + di.PeerAddressHex + "\t VendorAssigned ID=" + di.AddressHex );
            byPeerAddress.Remove( di.PeerAddress );
            byAddress.Remove( di.Address );

            if( PageCache.log.IsDebugEnabled )
                PageCache.log.Debug( "Remove di.vendorAssignedID=" + di.AddressHex + " di.cp1=" + di.PeerAddressHex + " vendorAssignedID.Count=" + byPeerAddress.Count + " tcpContactPoint.Count=" + byAddress.Count );
        }

        //=================================================================================
        #region GetSANAssignedIDForPacket
        /// <summary>
        /// Assigns an ID to the device that is not yet in use, in the range 0xC00000 to 0xCFFFFF.
        /// </summary>
        /// <returns></returns>
        private uint AssignId()
        {
            // Up to 1500 candidates are tried, starting after the last ID given out and wrapping
            // to 0xC00000 after 0xCFFFFF, so 0xC00000 is reached only by wrapping around.
            int c = 1;
            int d = 1500;
            uint e = nextId;
            do
            {
                if( e < 0xCFFFFF )
                    e++;
                else
                    e = 0xC00000;
                if( !byAddress.ContainsKey( e ) )
                {
                    nextId = e;
                    return nextId;
                }
            } while ( ++c <= d );



            // Reached when 1500 addresses in a row are taken; nextId is left unchanged, so the
            // next call searches the same range again.
            throw new Exception( "GetSANAssignedIDForPacket() exceeded " + d + " iterations to find an unused sequence." );
        }
        #endregion
        //=================================================================================
        #endregion

        #region static vars
        static readonly ILog log = LogManager.GetLogger( typeof( PageCache ) );
        #endregion
    }
}
