/*
 * Listens on one UDP port and keeps, for each id from 1 to 127, the latest accepted datagram, a
 * received flag and a count. Receive loops forever awaiting datagrams. It keeps one only when
 * ReceiveData is on and byte 12 equals the selected id minus one. It then stores that datagram
 * under the selected id and asks the main window to refresh its displays for that id. Changing
 * IdToListen clears the flag and count of the old and the new id.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows;

namespace InterconnectMapper
{
    public class UDPReceiver
    {
        /// <summary>
        /// Bound to the port in the constructor and disposed by Receive's using block when its loop
        /// ends.
        /// </summary>
        private UdpClient ReceivingUdpClient;

        /// <summary>
        /// Filled with keys 1 to 127 only, so looking up any other key throws KeyNotFoundException.
        /// </summary>
        public Dictionary<int, ReceivedData> AllReceivedData;
        /// <summary>
        /// While false, datagrams are still read from the socket but thrown away.
        /// </summary>
        private bool _ReceiveData;
        private int _Port;
        private int _IdToListen;

        public plant Plant
        {
            get { return MainWindow.Plant; }
        }
        public MainWindow TheMainWindow => (MainWindow)Application.Current.MainWindow;

        public bool ReceiveData
        {
            get
            {
                return _ReceiveData;
            }
            set
            {
                {
                    _ReceiveData = value;
                };
            }
        }

        public int Port
        {
            get
            {
                return _Port;
            }
            set
            {
                {
                    _Port = value;
                };
            }
        }

        public int IdToListen
        {
            get
            {
                return _IdToListen;
            }
            set
            {
                // Values outside 1 to 127, or equal to the current id, are ignored without any
                // error.
                if((value >=1) && (value <= 127) && (value != _IdToListen)) 
                {
                    // _IdToListen starts at 256, which is not a key, so the first real selection
                    // skips resetting an old entry.
                    if (_IdToListen < 128)
                    {
                        AllReceivedData[_IdToListen].DataWasReceived = false;
                        AllReceivedData[_IdToListen].ReceiveCounter = 0;
                    }
                    AllReceivedData[value].DataWasReceived = false;
                    AllReceivedData[value].ReceiveCounter = 0;

                    _IdToListen = value;
                };
            }
        }


        public UDPReceiver(int port_)
        {
            
            // Starts above the valid id range, so no valid id is selected yet.
            this._IdToListen = 256;

            Port = port_;
            // The UdpClient binds the local port here and throws SocketException if the port
            // cannot be bound.
            ReceivingUdpClient = new UdpClient(port_);

            this.AllReceivedData = new Dictionary<int, ReceivedData>();
            for (int i = 1; i <= 127; i++)
            {
                this.AllReceivedData[i] = new ReceivedData();
            }

        }

        /// <summary>
        /// Each await yields until a datagram arrives. If Receive was started on the UI thread, the
        /// code after it runs on that thread. The loop has no normal exit, so the using block
        /// disposes the client only when an exception leaves it.
        /// </summary>
        public async void Receive()
        {
            using (ReceivingUdpClient)
            {
                while (true)
                {
                    var result = await ReceivingUdpClient.ReceiveAsync();

                    // The length check makes sure index 12 exists, and that byte holds the id
                    // minus one: with IdToListen 5, only a datagram whose byte at index 12 is 4 is
                    // kept.
                    if (this.ReceiveData && (result.Buffer != null) && (result.Buffer.Length > 12) && ( result.Buffer[12] == this.IdToListen-1) )
                    {

                        // Only the newest accepted datagram is kept, and it replaces the previous
                        // one.
                        this.AllReceivedData[this.IdToListen].Data = result.Buffer;
                        this.AllReceivedData[this.IdToListen].DataWasReceived = true;
                        this.AllReceivedData[this.IdToListen].ReceiveCounter++;
                        // The null-conditional call skips the refresh when no main window of this
                        // type is available.
                        TheMainWindow?.InvokeAllVisuProperties(this.IdToListen);

                    }
                        
                }
            }

        }



    }

    /// <summary>
    /// Per-id record of the last accepted datagram, whether one arrived since the last reset, and
    /// how many arrived.
    /// </summary>
    public class ReceivedData 
    {
        private bool _DataWasReceived;
        private byte[] _Data;

        private int _ReceiveCounter;

        public bool DataWasReceived
        {
            get
            {
                return _DataWasReceived;
            }
            set
            {
                {
                    _DataWasReceived = value;
                };
            }
        }

        public byte[] Data
        {
            get
            {
                return _Data;
            }
            set
            {
                {
                    _Data = value;
                };
            }
        }

        /// <summary>
        /// Receive only increments this. In C#'s default unchecked context it wraps to a negative
        /// value after int.MaxValue.
        /// </summary>
        public int ReceiveCounter
        {
            get
            {
                return _ReceiveCounter;
            }
            set
            {
                {
                    _ReceiveCounter = value;
                };
            }
        }
    }
}
