/*
 * Multiplexes many local TCP connections onto one Bluetooth stream using a TCP listener on an
 * OS-chosen port and a worker thread, Processor. I/O completion callbacks only record their
 * IAsyncResult under mSyncRoot and signal an AutoResetEvent, and Processor finishes each operation
 * while holding the same lock. Data from a TCP client goes out as a frame made of a 4-byte
 * big-endian client id, a 2-byte big-endian length and the payload; RecvBt parses incoming frames
 * and writes them to the matching TCP client, and a zero-length frame in either direction closes
 * that client. The state moves Initial to Paused in Start, Paused to Running once a
 * ConnectBtDevice connect completes, back to Paused when the link closes, then Stopping in Stop
 * and Stopped in Join.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using InTheHand.Net.Sockets;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using InTheHand.Net;

namespace DesktopClientLib.bluetooth
{
    // Accepts local TCP clients and relays their traffic over one Bluetooth connection
    public class BluetoothConnPoint
    {
        // Buffer size for reading incoming bytes
        private static class Constants {
            /// <summary>
            /// Size of each TCP receive buffer and of mBtRecvBuf; at 8192 a TCP chunk always fits
            /// the signed 16-bit length field of a frame.
            /// </summary>
            public const int BUFSIZE = 8192;
        }

        public int iId = -1;
        public BluetoothClient btClient;
        public TcpClient client;
        public byte[] recvBuf = new byte[1024];
        
        /// <summary>
        /// Guards the shared state; callbacks, most public methods and the Processor loop take it
        /// before reading or changing fields.
        /// </summary>
        private object mSyncRoot = new object();

        /// <summary>
        /// Per-TCP-client record: iId stays 0 until the client's first read completes and then
        /// holds the positive id used in frame headers, and btClient records which link the
        /// client's last data was written to.
        /// </summary>
        private class SocketInfo {
            public int iId = -1;
            public BluetoothClient btClient;
            public TcpClient client;
            public byte[] recvBuf = new byte[Constants.BUFSIZE];
        };

        private BtConnPointState mState;
        private Thread mClientThread;
        private TcpListener mListener;
        private IAsyncResult mPendingAccept;
        
        /// <summary>
        /// Every accepted client, numbered or not; mClientsIndexer holds only the numbered ones,
        /// keyed by id, for routing incoming frames.
        /// </summary>
        private HashSet<SocketInfo> mClients = new HashSet<SocketInfo>();
        /// <summary>
        /// Completed TCP reads waiting for Processor; OnRecv adds to it and the mTcpRecvHandle
        /// branch drains it.
        /// </summary>
        private HashSet<IAsyncResult> mPendingRecvResults = new HashSet<IAsyncResult>();
        private WaitHandle[] mWaitHandles;
        private AutoResetEvent mAcceptHandle;
        private AutoResetEvent mTcpRecvHandle;
        private AutoResetEvent mRequestProcessorWakeUpHandle;
        private AutoResetEvent mBtConnHandle;
        private AutoResetEvent mBtReadHandle;
        private Dictionary<int, SocketInfo> mClientsIndexer = new Dictionary<int, SocketInfo>();

        private HashSet<IAsyncResult> mPendingBtConnResults = new HashSet<IAsyncResult>();
        
        private BluetoothClient mBtClient = null;
        private BluetoothAddress mCurrentBtAddr = null;
        /// <summary>
        /// Latest completed Bluetooth read; a new Bluetooth read is only issued after the previous
        /// one has been handled, so one slot is enough.
        /// </summary>
        private IAsyncResult mPendingBtRecvResult = null;

        /// <summary>
        /// iParsing while collecting the 6-byte frame header, iReading while forwarding that
        /// frame's payload.
        /// </summary>
        protected enum ProcessState {
            iParsing = 0,
            iReading = 1
        };
        
        byte[] mBtRecvBuf = new byte[Constants.BUFSIZE];
        ProcessState mBtRecvState = ProcessState.iParsing;
        // [begin, end)
        int miBtRecvBufferBegin = 0;
        /// <summary>
        /// Fill level of mBtRecvBuf: each read appends at miBtRecvBufferEnd, and both indexes
        /// return to 0 once a header or payload chunk is consumed.
        /// </summary>
        int miBtRecvBufferEnd = 0;
        
        /// <summary>
        /// Next id to hand out; reset to 1 on each new Bluetooth connection, and an incoming header
        /// with an id at or above it is treated as out of sync.
        /// </summary>
        int miNextClientIndexer = 1;
        
        /// <summary>
        /// Payload length announced by the current header and how much of it has been forwarded;
        /// the frame ends when they are equal.
        /// </summary>
        int miCurrentTrunkSize = 0;
        int miReceivedTrunkSize = 0;
        /// <summary>
        /// Target of the current incoming frame; null when the id has no live client, in which case
        /// the payload is read and discarded.
        /// </summary>
        SocketInfo mCurrentSocketInfo = null;
        
        Nullable<Guid> mServiceGuid = null;

        IBtConnPointListener mStateListener;
        IListenerDispatcher mDispatcher;
        
        /// <summary>
        /// Only creates the worker thread; Start runs it, so a point that is never started owns no
        /// sockets or events.
        /// </summary>
        public BluetoothConnPoint(IBtConnPointListener stateListener, IListenerDispatcher dispatcher){
            mClientThread = new Thread(this.Processor);
            mStateListener = stateListener;
            mDispatcher = dispatcher;
        }

        /// <summary>
        /// Returns the port the listener bound to, or -1 if the point was already started or the
        /// listener failed, in which case the state becomes Stopped. Port 0 lets the OS pick a free
        /// port, e.g. 51234, which is then returned.
        /// </summary>
        public int Start() {
            lock(mSyncRoot){
                if(mState != BtConnPointState.Initial) {
                    return -1;
                }
                
                mState = BtConnPointState.Paused;
                FireStateChanged(mState);
                
                try {                    
                    mListener = new TcpListener(IPAddress.Any, 0);
                    mListener.Start();
                    // An accept completing this early is still handled, because OnAccept needs
                    // mSyncRoot, which this method holds until the events below exist.
                    mListener.BeginAcceptTcpClient(this.OnAccept, null);                    
                } catch(Exception e) {
                    Console.WriteLine( e );
                    mState = BtConnPointState.Stopped;
                    FireStateChanged(mState);
                    return -1;
                }

                // WaitHandle.WaitAny returns the lowest signaled index, so this order sets
                // priority: accepts, then stop requests, TCP reads, Bluetooth connects and
                // Bluetooth reads. Only the returned event is reset; the others stay signaled for
                // the next wait.
                mWaitHandles = new WaitHandle[] {
                    mAcceptHandle = new AutoResetEvent(false),
                    mRequestProcessorWakeUpHandle = new AutoResetEvent(false),
                    mTcpRecvHandle = new AutoResetEvent(false),
                    mBtConnHandle = new AutoResetEvent(false),
                    mBtReadHandle = new AutoResetEvent(false) };
                
                mClientThread.Start();                
                return ((IPEndPoint) mListener.LocalEndpoint).Port;
            }            
        }
                
        /// <summary>
        /// Drops any current link and every TCP client, then starts an asynchronous connect to the
        /// parsed address and service; the client object is passed as async state so a superseded
        /// attempt can be recognized in OnBtConnected.
        /// </summary>
        public void ConnectBtDevice(string addr, Nullable<Guid> serviceGuid) {
            lock(mSyncRoot){
                if(mBtClient != null) {
                    CloseBtConn();
                }
                
                TerminateAllClients();
                
                mCurrentBtAddr = BluetoothAddress.Parse(addr);
                mServiceGuid = serviceGuid;
                
                mBtClient = new BluetoothClient();
                mBtClient.BeginConnect(
                    mCurrentBtAddr,
                    new Guid(mServiceGuid.ToString()),
                    this.OnBtConnected, mBtClient);
            }
        }

        /// <summary>
        /// Ignores completions unless Paused and for the current client object, so an attempt
        /// replaced by a later ConnectBtDevice call is not queued.
        /// </summary>
        protected void OnBtConnected(IAsyncResult ar) {
            lock(mSyncRoot){
                if(mState != BtConnPointState.Paused ||
                    ar.AsyncState != mBtClient) {
                    return;
                }
                
                mPendingBtConnResults.Add(ar);
                mBtConnHandle.Set();
            }
        }

        /// <summary>
        /// Only reads for the current link while Running are queued; any other completion is
        /// dropped without EndRead.
        /// </summary>
        protected void OnBtRecv(IAsyncResult ar) {
            lock(mSyncRoot){
                if(mState == BtConnPointState.Running &&
                    ar.AsyncState == mBtClient) {
                    mPendingBtRecvResult = ar;
                    mBtReadHandle.Set();
                }
            }
        }

        /// <summary>
        /// Accepts are still queued while Paused; Processor then closes those clients because only
        /// Running keeps them.
        /// </summary>
        protected void OnAccept(IAsyncResult ar) {
            lock(mSyncRoot){
                if( mState == BtConnPointState.Stopping
                    || mState == BtConnPointState.Stopped ){
                    return;
                }
                mPendingAccept = ar;
                mAcceptHandle.Set();
            }
        }
        
        /// <summary>
        /// Completion for each BeginWrite that carries a TCP chunk to Bluetooth; after the write
        /// ends it starts the next read on the originating TCP client, so a client is not read
        /// again until its data has been handed to the link. A failed write closes the link and all
        /// clients, but only if the failing client's link is still mBtClient.
        /// </summary>
        protected void onBtWrite(IAsyncResult ar) {
            SocketInfo socketInfo = (SocketInfo) ar.AsyncState;
            BluetoothClient btClient = socketInfo.btClient;

            if(btClient.Connected && btClient.GetStream() != null)
            {
                try {
                    btClient.GetStream().EndWrite(ar);
                    
                    // Continue reading from the associated TCP socket
                    lock(mSyncRoot){
                        try {
                            socketInfo.client.GetStream().BeginRead(
                                socketInfo.recvBuf, 0, Constants.BUFSIZE,
                                this.OnRecv, socketInfo);
                        } catch(Exception e) {
                            Console.WriteLine(e);
                        }
                    }
                } catch (Exception e) {
                    Console.WriteLine(e);
                    lock(mSyncRoot){
                        if( btClient == mBtClient ){
                            CloseBtConn();
                            TerminateAllClients();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Completes a payload write to a TCP client; on failure the client is closed and a
        /// zero-length frame tells the peer to drop its id.
        /// </summary>
        protected void OnWrite(IAsyncResult ar) {
            SocketInfo socketInfo = (SocketInfo) ar.AsyncState;
            
            if(socketInfo.client.Connected && socketInfo.client.GetStream() != null)
            {
                try {
                    socketInfo.client.GetStream().EndWrite(ar);
                } catch (Exception) {                    
                    lock(mSyncRoot){
                        TerminateClient( socketInfo, true, true );
                    }                    
                }
            }
        }
        
        /// <summary>
        /// Reads completing outside Running are not queued and so are never ended here.
        /// </summary>
        protected void OnRecv(IAsyncResult ar) {
            lock(mSyncRoot){
                if( mState == BtConnPointState.Running )
                {
                    mPendingRecvResults.Add(ar);
                    mTcpRecvHandle.Set();                    
                }
            }
        }
        
        /// <summary>
        /// bRemove unlinks the client from both collections; callers iterating mClients pass false
        /// and clear the collections themselves. bBye sends a goodbye frame only for clients with
        /// an id, since id 0 was never sent to the peer.
        /// </summary>
        private void TerminateClient(SocketInfo socketInfo, bool bRemove, bool bBye) {
            int iClientId = 0;
            iClientId = socketInfo.iId;
            
            if( bRemove ) {
                mClientsIndexer.Remove( socketInfo.iId );
            }
            
            if( bRemove ) {
                mClients.Remove( socketInfo );
            }
                        
            TcpClient client = socketInfo.client;
            
            if( client.Connected ) {
                try {
                    client.GetStream().Close();                
                } catch(Exception e) {
                    Console.WriteLine( e );
                }
                
                try {
                    client.Close();
                } catch( Exception e ) {
                    Console.WriteLine( e );
                }
            }
            
            if( bBye && mBtClient != null && mBtClient.Connected && iClientId > 0 ) {
                try {
                    // Goodbye frame: the id as 4 big-endian bytes then a zero length, e.g. id 5
                    // gives 00 00 00 05 00 00; written synchronously on the Bluetooth stream.
                    mBtClient.GetStream().Write( BitConverter.GetBytes( IPAddress.HostToNetworkOrder( iClientId ) ), 0, 4 );
                    mBtClient.GetStream().Write( BitConverter.GetBytes( (ushort)0 ), 0, 2 );
                } catch( Exception e ) {
                    Console.WriteLine( e );
                    // A failed goodbye closes the link, which moves a Running point back to
                    // Paused.
                    CloseBtConn();
                }
            }
            
        }
        
        /// <summary>
        /// Passes bRemove false because removing from mClients inside the foreach would break the
        /// enumeration; the three collections are cleared afterwards. Goodbye frames are still sent
        /// while the link is connected.
        /// </summary>
        private void TerminateAllClients() {
            foreach(SocketInfo socketInfo in mClients)
            {
                TerminateClient(socketInfo, false, true);
            }
            
            mClients.Clear();
            mPendingRecvResults.Clear();
            mClientsIndexer.Clear();
        }
        
        /// <summary>
        /// From Initial no thread, listener or events exist, so it goes straight to Stopped;
        /// otherwise it marks Stopping and wakes Processor, and Join completes the shutdown. Calls
        /// made while already Stopping or Stopped do nothing.
        /// </summary>
        public void Stop() {
            lock(mSyncRoot){
                if( mState == BtConnPointState.Initial ){
                    mState = BtConnPointState.Stopped;
                    FireStateChanged(mState);
                    return;
                } else if( (mState == BtConnPointState.Stopping)
                            || (mState == BtConnPointState.Stopped)) {
                    return;
                }
                
                mState = BtConnPointState.Stopping;
                FireStateChanged(mState);
                
                mRequestProcessorWakeUpHandle.Set();
            }
        }

        /// <summary>
        /// Returns false unless Stop has set Stopping; otherwise it blocks until Processor exits,
        /// then closes the link and clients and reports Stopped, so a second call returns false.
        /// </summary>
        public bool Join()
        {
            lock(mSyncRoot){
                if(mState != BtConnPointState.Stopping) {
                    return false;
                }                
            }
            
            // NOTE: we should not do this in mSyncRoot
            // otherwise deadlock
            if( mClientThread != null ) {
                // wait until everything is done
                mClientThread.Join();
            }
            
            lock(mSyncRoot){
                mState = BtConnPointState.Stopped;
                CloseBtConn();
                TerminateAllClients();
                FireStateChanged(mState);
            }
            
            return true;
        }

        /// <summary>
        /// Each wake handles one signaled event while holding mSyncRoot and leaves the loop once
        /// the state is Stopping or Stopped. On exit it closes all TCP clients, stops the listener
        /// and closes the events, but leaves the Bluetooth link for Join to close.
        /// </summary>
        protected void Processor() {
            while( true ) {                
                int iRetIdx = -1;
                try {
                    iRetIdx = WaitHandle.WaitAny(mWaitHandles);
                } catch(Exception e){
                    Console.WriteLine(e);
                    break;
                }
                
                lock(mSyncRoot){
                    if( mState == BtConnPointState.Stopped
                        || mState == BtConnPointState.Stopping ){
                        break;
                    }

                    if( iRetIdx < 0 || iRetIdx >= mWaitHandles.Length ) {
                        continue;
                    }

                    WaitHandle retHandle = mWaitHandles[iRetIdx];
                    
                    if(retHandle == mAcceptHandle) {
                        // Null when the result was already taken; the flag and the slot can get
                        // out of step because a signal may be set again while one is being
                        // handled.
                        if( mPendingAccept == null ) {
                            continue;
                        }
                        
                        IAsyncResult ar = mPendingAccept;
                        mPendingAccept = null;
                        
                        try {
                            TcpClient client = mListener.EndAcceptTcpClient(ar);
                            
                            if( mState == BtConnPointState.Running ){
                                byte[] recvBuf = new byte[Constants.BUFSIZE];
                                SocketInfo socketInfo = new SocketInfo();
                                socketInfo.recvBuf = recvBuf;
                                // Id 0 means not yet numbered; ids are assigned on the first
                                // completed read, so they follow the order in which reads
                                // complete, not accept order.
                                socketInfo.iId = 0;
                                socketInfo.client = client;                            
                                mClients.Add( socketInfo );

                                client.GetStream().BeginRead(
                                    recvBuf, 0, Constants.BUFSIZE, this.OnRecv, socketInfo );                                
                            } else {
                                client.Close();
                            }
                        } catch(Exception e) {
                            Console.WriteLine(e);
                        } finally {
                          // Starts the next accept whether or not this one succeeded, so the
                          // listener keeps accepting while the loop runs.
                          mListener.BeginAcceptTcpClient(this.OnAccept, null);                          
                        }
                    } else if(retHandle == mTcpRecvHandle) {                        
                        // Copies and clears the queue first because TerminateAllClients, which can
                        // run inside the loop, clears mPendingRecvResults.
                        HashSet<IAsyncResult> results = new HashSet<IAsyncResult>();

                        results.UnionWith(mPendingRecvResults);
                        mPendingRecvResults.Clear();

                        foreach(IAsyncResult result in results) {
                            SocketInfo socketInfo = (SocketInfo) result.AsyncState;
                            TcpClient client = (TcpClient) socketInfo.client;
                            if(client.Connected) {
                                try {
                                    int iRecvSize = client.GetStream().EndRead(result);

                                    if(socketInfo.iId == 0) {
                                        // First completed read from this client: e.g. with
                                        // miNextClientIndexer at 3 it gets id 3 and the counter
                                        // becomes 4.
                                        socketInfo.iId = miNextClientIndexer ++;
                                        mClientsIndexer.Add(socketInfo.iId, socketInfo);
                                    }

                                    if(iRecvSize > 0) {
                                        try {
                                            socketInfo.btClient = mBtClient;
                                            // One frame is sent as three writes, 4-byte id, 2-byte
                                            // length and payload; e.g. id 3 with 100 bytes gives
                                            // header 00 00 00 03 00 64 followed by the 100 bytes.
                                            // The next TCP read is started in onBtWrite.
                                            mBtClient.GetStream().BeginWrite(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(socketInfo.iId)),
                                                0, 4, this.onBtWrite, socketInfo);
                                            mBtClient.GetStream().BeginWrite(BitConverter.GetBytes(
                                                IPAddress.HostToNetworkOrder((short)iRecvSize)),
                                                0, 2, this.onBtWrite, socketInfo);
                                            mBtClient.GetStream().BeginWrite(socketInfo.recvBuf, 0, (int) iRecvSize,
                                                this.onBtWrite, socketInfo);
                                            // Skips the TerminateClient at the end of the loop
                                            // body, which is only for disconnected clients.
                                            continue;
                                        } catch(Exception e){
                                            Console.WriteLine(e);
                                            CloseBtConn();
                                            TerminateAllClients();
                                            // Leaves the remaining queued results, whose clients
                                            // TerminateAllClients has just closed.
                                            break;
                                        }
                                    } else {
                                        // terminate tcp connection
                                        if(iRecvSize <= 0) {
                                            TerminateClient(socketInfo, true, true);
                                            continue;
                                        }
                                    }                                    
                                } catch(Exception e){
                                    Console.WriteLine(e);
                                    TerminateClient(socketInfo, true, true);
                                    continue;                                
                                }
                            } 

                            // Reached only when the client was no longer connected when its read
                            // was handled.
                            TerminateClient(socketInfo, true, true);                            
                        }
                    } else if(retHandle == mRequestProcessorWakeUpHandle) {
                        if( mState == BtConnPointState.Stopping ) {
                            break;
                        }
                    } else if(retHandle == mBtConnHandle) {
                        // Copied and cleared before the loop because CloseBtConn, which the loop
                        // can call, clears mPendingBtConnResults.
                        HashSet<IAsyncResult> results = new HashSet<IAsyncResult>();
                        results.UnionWith(mPendingBtConnResults);
                        mPendingBtConnResults.Clear();
                        
                        foreach(IAsyncResult result in results) {
                            BluetoothClient client = (BluetoothClient) result.AsyncState;
                            // Only the current attempt is completed; a client from a superseded
                            // attempt is closed if it ended up connected.
                            if(client == mBtClient) 
                            {
                                try {
                                    mBtClient.EndConnect(result);
                                } catch(Exception e) {
                                    CloseBtConn();
                                    Console.Write(e);
                                }
                            } else {
                                if(client.Connected) {
                                    client.Close();
                                }
                            }
                        }
                        
                        // Entering Running resets the frame parser and numbering, so client ids
                        // start again at 1 on each link; the first read asks for exactly the 6
                        // header bytes.
                        if(mBtClient != null && mBtClient.Connected) {
                            mState = BtConnPointState.Running;
                            FireStateChanged(mState);
                            
                            // Read from BT socket
                            mBtRecvState = ProcessState.iParsing;
                            miBtRecvBufferBegin = 0;
                            miBtRecvBufferEnd = 0;

                            miCurrentTrunkSize = 0;
                            miReceivedTrunkSize = 0;
                            mCurrentSocketInfo = null;

                            miNextClientIndexer = 1;
                            
                            mBtClient.GetStream().BeginRead(mBtRecvBuf, 0, 6, this.OnBtRecv, mBtClient);
                        }
                    } else if(retHandle == mBtReadHandle) {
                        // Null if CloseBtConn already discarded the result.
                        if(mPendingBtRecvResult != null) {
                            IAsyncResult ar = mPendingBtRecvResult;
                            mPendingBtRecvResult = null;
                            RecvBt(ar);
                        }
                    }
                }
            }
            
            lock(mSyncRoot){
                TerminateAllClients();

                try {
                    mListener.Stop();
                } catch(Exception e) {
                    Console.WriteLine(e);
                }

                mAcceptHandle.Close();
                mTcpRecvHandle.Close();
                mRequestProcessorWakeUpHandle.Close();
                mBtConnHandle.Close();
                mBtReadHandle.Close();
            }
        }
        
        /// <summary>
        /// Returns 0 when there is no listener or it is not bound to an IP endpoint.
        /// </summary>
        public int GetTcpListeningPort() {
            lock(mSyncRoot){
                if( mListener != null && mListener.Server != null
                    && mListener.Server.LocalEndPoint != null
                    && mListener.Server.LocalEndPoint is IPEndPoint ) {

                    return ((IPEndPoint) mListener.Server.LocalEndPoint).Port;
                }
            }
            
            return 0;
        }
        
        /// <summary>
        /// With a dispatcher the listener call is posted; without one it runs synchronously on the
        /// calling thread, which at each call site here still holds mSyncRoot.
        /// </summary>
        private void FireStateChanged(BtConnPointState currentState) {
            if( mStateListener != null ) {
                if( mDispatcher != null ) {
                    mDispatcher.PostEvent(mStateListener.onStateChanged, this, currentState);
                } else {
                    mStateListener.onStateChanged(this, currentState);
                }
            }
        }

        /// <summary>
        /// Runs on Processor under mSyncRoot for each completed Bluetooth read. In iParsing it
        /// buffers until the 6 header bytes are present, checks the id against those issued and
        /// selects the target client; in iReading it forwards each received chunk and counts it
        /// against the frame length. It then issues the next read sized for what the current state
        /// still needs, and any exception closes the link and all clients.
        /// </summary>
        private void RecvBt(IAsyncResult ar) {
            try {
                NetworkStream stream = mBtClient.GetStream();
                int iRecvSize = stream.EndRead(ar);

                if(iRecvSize > 0) {
                    miBtRecvBufferEnd += iRecvSize;
                    int iRecvBufSize = miBtRecvBufferEnd - miBtRecvBufferBegin;
                    if(mBtRecvState == ProcessState.iParsing) {
                        if(iRecvBufSize == 6) {
                            // Header bytes 0 to 3 hold the id and bytes 4 to 5 the payload length,
                            // both big-endian; e.g. 00 00 00 02 01 00 means client 2 and 256
                            // bytes.
                            int iClientId =  IPAddress.NetworkToHostOrder( BitConverter.ToInt32( mBtRecvBuf, miBtRecvBufferBegin ) );
                            miCurrentTrunkSize = IPAddress.NetworkToHostOrder( BitConverter.ToInt16( mBtRecvBuf, miBtRecvBufferBegin + 4 ) );

                            // A non-positive id or one not yet issued on this link means the
                            // stream is out of step, so the whole link is dropped.
                            if( iClientId <= 0 || iClientId >= miNextClientIndexer ){
                                CloseBtConn();
                                TerminateAllClients();
                                return;
                            }

                            miReceivedTrunkSize = 0;
                            miBtRecvBufferBegin = 0;
                            miBtRecvBufferEnd = 0;

                            mBtRecvState = ProcessState.iReading;

                            // Keeps the cached target when consecutive frames are for the same
                            // client; an id without a live client leaves it null and that payload
                            // is discarded.
                            if(mCurrentSocketInfo == null
                                || mCurrentSocketInfo.iId != iClientId) {

                                SocketInfo currentSocketInfo = null;
                                if( mClientsIndexer.TryGetValue( iClientId, out currentSocketInfo ) ) {
                                    mCurrentSocketInfo = currentSocketInfo;
                                } else {
                                    mCurrentSocketInfo = null;
                                }                                
                            }

                            // A zero-length frame is the peer closing this client; bBye is false
                            // because the peer already knows, and the parser stays in iParsing for
                            // the next header.
                            if( miCurrentTrunkSize == 0 ) {
                                if(mCurrentSocketInfo != null) {
                                    TerminateClient(mCurrentSocketInfo, true, false);
                                    mCurrentSocketInfo = null;
                                }

                                miBtRecvBufferBegin = 0;
                                miBtRecvBufferEnd = 0;
                                mBtRecvState = ProcessState.iParsing;
                            }
                        }
                    } else {
                        iRecvBufSize = miBtRecvBufferEnd - miBtRecvBufferBegin;
                        if(mCurrentSocketInfo != null
                                && iRecvBufSize > 0) {
                            try {
                                // Copied because mBtRecvBuf is reused by the next Bluetooth read
                                // while this TCP write may still be pending.
                                byte[] bytes = new byte[iRecvBufSize];
                                Array.Copy(mBtRecvBuf, miBtRecvBufferBegin, bytes, 0, iRecvBufSize);
                                mCurrentSocketInfo.client.GetStream().BeginWrite(bytes, 
                                        0, iRecvBufSize, this.OnWrite, mCurrentSocketInfo);
                            } catch(Exception e) {
                                Console.WriteLine(e);
                                TerminateClient(mCurrentSocketInfo, true, true);
                                mCurrentSocketInfo = null;
                            }
                        }

                        miReceivedTrunkSize += iRecvBufSize;

                        // Frame complete; the next read goes back to header parsing.
                        if(miCurrentTrunkSize == miReceivedTrunkSize) {
                            mBtRecvState = ProcessState.iParsing;
                            miCurrentTrunkSize = 0;
                            miReceivedTrunkSize = 0;
                        }

                        miBtRecvBufferBegin = 0;
                        miBtRecvBufferEnd = 0;
                    }            
                } else {
                    // EndRead returned 0, meaning the peer closed the link.
                    if(!mBtClient.Connected || iRecvSize <= 0) {
                        CloseBtConn();
                        TerminateAllClients();
                        return;
                    }
                }

                // Parsing asks only for the header bytes still missing, e.g. 4 after a 2-byte
                // partial read; reading asks for the rest of the payload capped at 8192, so a
                // 10000-byte frame needs at least two reads, such as 8192 and 1808.
                int iToRead = 0;
                if(mBtRecvState == ProcessState.iParsing) {
                    iToRead = 6 - miBtRecvBufferEnd;
                } else {
                    iToRead = miCurrentTrunkSize - miReceivedTrunkSize;
                    if(iToRead > 8 * 1024)
                        iToRead = 8 * 1024;
                }
            
                if(iToRead < 0) {
                    Console.WriteLine("error: iToRead = " + iToRead);
                }

                mBtClient.GetStream().BeginRead(mBtRecvBuf,
                    miBtRecvBufferEnd, iToRead,
                    this.OnBtRecv, mBtClient);
            } catch(Exception e) {
                Console.WriteLine(e);
                CloseBtConn();
                TerminateAllClients();
            }
        }

        /// <summary>
        /// Closes the link if connected and forgets it, so later callbacks whose async state was
        /// the old client no longer match mBtClient and are dropped. Running falls back to Paused
        /// so a later ConnectBtDevice can bring the point up again; TCP clients are left for the
        /// caller to terminate.
        /// </summary>
        private void CloseBtConn() {
            try {
                if( mBtClient != null && mBtClient.Connected ) {
                    if( mBtClient.GetStream() != null ){
                        mBtClient.GetStream().Close();
                    }
                    
                    mBtClient.Close();
                }
            } catch(Exception e) {
                Console.WriteLine(e);
            }
            
            mPendingBtConnResults.Clear();
            mPendingBtRecvResult = null;
            mBtClient = null;

            if( mState == BtConnPointState.Running ) {
                mState = BtConnPointState.Paused;
                FireStateChanged(mState);
            }
        }

        /// <summary>
        /// Lower-case state name for display, read without taking mSyncRoot.
        /// </summary>
        public string GetStateStr() {
            switch(mState) {
            case BtConnPointState.Initial:
                return "initial";
            case BtConnPointState.Paused:
                return "paused";
            case BtConnPointState.Running:
                return "running";
            case BtConnPointState.Stopped:
                return "stopped";
            case BtConnPointState.Stopping:
                return "stopping";
            }
            
            return "unknwon state";
        }
        
        /// <summary>
        /// Counts accepted clients, including those not yet numbered, without taking mSyncRoot.
        /// </summary>
        public int GetCountOfClients() {
            return mClients.Count;
        }

    };
    
}
