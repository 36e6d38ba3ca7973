/*
 * Models one node of a plant's interconnect map. It holds the node's identity (a Handoff key into
 * the plant's package table and an Id clamped to 1..127), its upload settings (type, address,
 * simulator name and instance, login and encrypted password) and its lists of senders and receive
 * blocks. Setters raise PropertyChanged for themselves and for the computed properties that depend
 * on them, and some also tell the plant to refresh AllMembers. Ping and the upload methods do
 * blocking work on thread-pool tasks and store the outcome in Pingable, SendUploaded or
 * ReceiveUploaded. MakeSendmapFile and MakeReceivemapFile turn the current state into text lines
 * ending in a checksum line.
 */
using Encryption;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;

namespace InterconnectMapper
{
    public class Member : INotifyPropertyChanged
    {


        #region Define Properties
        /// <summary>
        /// Every read goes through the static MainWindow.Plant, so all members share one plant, and
        /// anything that dereferences Plant fails while it is null.
        /// </summary>
        public plant Plant { get { return MainWindow.Plant; } }

        private int _Handoff;
        /// <summary>
        /// Name and Release are derived from Handoff, so they are notified too; there is no
        /// equality check, so every assignment notifies.
        /// </summary>
        public Int32 Handoff { get { return _Handoff; } set { _Handoff = value; this.InvokePropertyChanged("Handoff"); this.InvokePropertyChanged("Name"); this.InvokePropertyChanged("Release"); } }


        /// <summary>
        /// Handoff 0 means no package and yields an empty string; any other value is looked up in
        /// the plant's AllPackages.
        /// </summary>
        public String Name { get { if (Handoff == 0) { return ""; } else { return Plant.thePackages.AllPackages[Handoff].Devicename; } } }
        public string Release { get { if (Handoff == 0) { return ""; } else { return Plant.thePackages.AllPackages[Handoff].Release; } } }


        int _Id;
        public Int32 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                int num;
                // Clamps into 1..127: 0 becomes 1, 200 becomes 127, 50 stays 50. Notifications
                // fire only when the clamped value differs from the stored one.
                if (value < 1)
                {
                    num = 1;
                }
                else if (value > 127)
                {
                    num = 127;
                }
                else
                {
                    num = value;
                }
                if (num != this._Id)
                {
                    this._Id = num;
                    this.InvokePropertyChanged("Id");
                    // Also notifies the plant, so views bound to the plant's AllMembers refresh
                    // when an Id changes.
                    this.Plant.InvokePropertyChanged("AllMembers");
                }
                
            }
        }


        /// <summary>
        /// Sender and receiver both return the same plant-wide identifier.
        /// </summary>
        public String System_Id_Sender { get { return Plant.GlobalSystemIdentifier;  } }
        public String System_Id_Receiver { get {  return Plant.GlobalSystemIdentifier; } }


        double _Cycletime;
        public double Cycletime 
        {
            get
            {
                return _Cycletime;
            }
            set
            {
                _Cycletime = value;

                InvokePropertyChanged("Cycletime");
            }
        } 


        public String _Comment;
        public String Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                _Comment = value;

                InvokePropertyChanged("Comment");
            }
        }



        String _UploadType;
        public String UploadType 
        {
            get
            {
                return _UploadType;
            }
            set
            {
                // Besides UploadType, every flag derived from it is notified, including
                // IP_address_invalid, because address validity depends on the type.
                if (_UploadType != value)
                {
                    _UploadType = value;
                    InvokePropertyChanged("UploadType");
                    InvokePropertyChanged("Is_simu");
                    InvokePropertyChanged("Is_ftp");
                    InvokePropertyChanged("Is_file");
                    InvokePropertyChanged("is_ftp_or_simu");
                    InvokePropertyChanged("is_off_not");
                    InvokePropertyChanged("IP_address_invalid");
                }
            }
        }
        /// <summary>
        /// Comparisons are exact and case-sensitive, so "ftp" matches none of them; is_off_not is
        /// true for any value other than "off", null included.
        /// </summary>
        public Boolean Is_simu { get { return UploadType == "SimuV10"; } }
        public Boolean Is_ftp { get { return UploadType == "FTP"; } }
        public Boolean Is_file { get { return UploadType == "File"; } }
        public Boolean is_ftp_or_simu { get { return ((Is_ftp) || (Is_simu)); } }
        public Boolean is_off_not { get { return UploadType != "off"; } }


        String _SimuName;
        public String SimuName
        {
            get
            {
                return _SimuName;
            }
            set
            {
                if (_SimuName != value)
                {
                    _SimuName = value;
                    InvokePropertyChanged("SimuName");
                }
            }
        }
        String _SimuInstance;
        public String SimuInstance
        {
            get
            {
                return _SimuInstance;
            }
            set
            {
                _SimuInstance = value;
                InvokePropertyChanged("SimuInstance");
            }
        }



        public String _IP_address;
        public String IP_address
        {
            get
            {
                return _IP_address;
            }
            set
            {
                _IP_address = value;
                InvokePropertyChanged("IP_address");
                InvokePropertyChanged("IP_address_invalid");
                // Raises AllMembers on the plant as well as this member's own address
                // notifications.
                Plant.InvokePropertyChanged("AllMembers");
            }
        }

        /// <summary>
        /// Helpers.PathInfo classifies the address. A File member needs "folder" and an FTP or
        /// SimuV10 member needs "ipaddr". Any other upload type, such as "off", is never reported
        /// invalid. Example: type "FTP" with an address classified "folder" gives true.
        /// </summary>
        public Boolean IP_address_invalid
        {
            get
            {
                String IPinfo = Helpers.PathInfo(IP_address);

                Boolean retval = false;

                if (Is_file)
                {
                    if (IPinfo != "folder")
                    {
                        retval = true;
                    }
                } else if ((Is_ftp) || (Is_simu)) {
                    if (IPinfo != "ipaddr")
                    {
                        retval = true;
                    }
                }

                return retval;
            }
        }



        Int32 _Port;
        /// <summary>
        /// Unlike most setters here, this raises no change notification; the constructor defaults
        /// it to -1.
        /// </summary>
        public Int32 Port 
        {
            get
            {
                return _Port;
            }
            set
            {
                _Port = value;
            }
        }

        public String _Login;
        public String Login
        {
            get
            {
                return _Login;
            }
            set
            {
                _Login = value;
                InvokePropertyChanged("Login");
            }
        }

        /// <summary>
        /// The plaintext is never stored. It is decrypted on each read from Password_encrypted,
        /// keyed by the plant's login password, and "" comes back when nobody is logged in or
        /// either the key or the ciphertext is empty or null.
        /// </summary>
        public String Password
        {
            get
            {
               
                if (Plant.IsLoggedin == false)
                {
                    return "";
                }
                else
                {
                    String loginPassword = Plant.Loginpassword;
                    String encrpassword = Password_encrypted;


                    if (loginPassword == "" || loginPassword == null || encrpassword == "" || encrpassword == null)
                    {
                        return "";
                    }
                    else
                    {
                        return Crypto.Decrypt(Password_encrypted, loginPassword);
                    }
                }
            }
            // Encrypts only while logged in and only for a non-empty value, so assigning "" leaves
            // the stored ciphertext unchanged. The notification is raised in every case.
            set
            {
                if (Plant.IsLoggedin)
                {
                    if (value != "")
                    {
                        Password_encrypted = Crypto.Encrypt(value, Plant.Loginpassword);
                    }
                    
                }
                InvokePropertyChanged("Password");
            }
        }








        String _Password_encrypted;
        /// <summary>
        /// Holds the ciphertext that Password reads and writes; its setter raises no notification.
        /// </summary>
        public String Password_encrypted
        {
            get
            {
                return _Password_encrypted;
            }
            set
            {
                _Password_encrypted = value;
            }
        }
        bool _Marked = false;
        public bool Marked
        {
            get
            {
                return _Marked;
            }
            set
            {
                _Marked = value;
                InvokePropertyChanged("Marked");
                InvokePropertyChanged("Marked_asBorderColor");
            }
        }

        /// <summary>
        /// Black when marked, light gray otherwise; the Marked setter notifies this property.
        /// </summary>
        public SolidColorBrush Marked_asBorderColor {
            get
            {
                if (Marked == false)
                {
                    return Brushes.LightGray;
                } else
                {
                    return Brushes.Black;
                }
            }
        }

        public bool DoesSend
        {
            get
            {
                return Senders.Count() > 0;
            }
        }

        /// <summary>
        /// Sums the Receivers counts over all blocks, so blocks without receivers do not count and
        /// no blocks gives false. Each item is cast to Receive_block, so an item of any other type
        /// throws.
        /// </summary>
        public bool DoesReceive
        {
            get
            {
                int cnt = 0;
                foreach (dynamic item in Receiveblocks)
                {
                    Receive_block rcvblock = (Receive_block)item;
                    cnt = cnt + rcvblock.Receivers.Count;
                }
                return cnt > 0;
            }
        }


        public bool _Pingable = false;
        public bool Pingable
        {
            get
            {
                return _Pingable;
            }
            set
            {
                _Pingable = value;
                InvokePropertyChanged("Pingable");
            }
        }

        bool _SendUploaded = false;
        public bool SendUploaded
        {
            get
            {
                return _SendUploaded;
            }
            set
            {
                _SendUploaded = value;
                InvokePropertyChanged("SendUploaded");
            }
        }

        bool _ReceiveUploaded = false;
        public bool ReceiveUploaded
        {
            get
            {
                return _ReceiveUploaded;
            }
            set
            {
                _ReceiveUploaded = value;
                InvokePropertyChanged("ReceiveUploaded");
            }
        }


        /// <summary>
        /// Passes the plant's package list through, for example for binding.
        /// </summary>
        public ObservableCollection<Package> AllPackages_List { get { return Plant.thePackages.AllPackages_List; } }

        
        /// <summary>
        /// Typed as object; elsewhere in this class the items are cast to data_SENDER. Replacing
        /// the collection raises no notification.
        /// </summary>
        private ObservableCollection<object> _Senders;
        public ObservableCollection<object> Senders
        {
            get
            {
                return _Senders;
            }
            set
            {
                _Senders = value;
            }
        }
        
        private ObservableCollection<object> _Receiveblocks;
        public ObservableCollection<object> Receiveblocks
        {
            get
            {
                return _Receiveblocks;
            }
            set
            {
                _Receiveblocks = value;
            }
        }

        #endregion


        #region handle methods

        /// <summary>
        /// Backing fields are set directly so no notifications fire during construction. Defaults
        /// are Id 1, Cycletime 1.0, type FTP, Port -1 and empty strings. Marked goes through its
        /// property, which only raises events.
        /// </summary>
        public Member()
        {
            this._Id = 1;

            this._Cycletime = 1.0;

            this._Comment = "";

            this._UploadType = "FTP";

            this._SimuName = "";
            this._SimuInstance = "";

            this._IP_address = "";

            this._Port = -1;

            this._Login = "";
            this._Password_encrypted = "";


            this.Senders = new ObservableCollection<object>();
            this.Receiveblocks = new ObservableCollection<object>();

            Marked = false;
        }

        /// <summary>
        /// Position -1 appends. Any other value inserts at that index, and ObservableCollection
        /// throws for an index outside 0..Count.
        /// </summary>
        public void Add_Sender(data_SENDER sender, System.Int32 position)
        {

            if (position == -1)
            {
                this.Senders.Add(sender);
            }
            else
            {
                this.Senders.Insert(position, sender);
            }

            this.InvokePropertyChanged("Senders");

        }

        public void Remove_Sender(System.Int32 position)
        {
            // Throws if position is not an existing index.
            this.Senders.RemoveAt(position);
            this.InvokePropertyChanged("Senders");
        }

        public void Add_Receiveblock(Receive_block receiveblock, System.Int32 position)
        {
            if (position == -1)
            {
                this.Receiveblocks.Add(receiveblock);
            }
            else
            {
                this.Receiveblocks.Insert(position, receiveblock);
            }
            this.InvokePropertyChanged("Receiveblocks");
        }

        public void Remove_Receiveblock(System.Int32 position)
        {
            // Unlike Remove_Sender, removal is handed to Helpers.RemoveMember.
            Helpers.RemoveMember(Receiveblocks, position);
            this.InvokePropertyChanged("Receiveblocks");
        }


        /// <summary>
        /// The change is inside a block, but the notification is raised on this member's
        /// Receiveblocks so bindings on the member refresh.
        /// </summary>
        public void RemoveInReceiveblock(Receive_block receiveblock, System.Int32 position)
        {
            Helpers.RemoveMember(receiveblock.Receivers, position);

            this.InvokePropertyChanged("Receiveblocks");
        }

        /// <summary>
        /// Uses the same -1 append convention as Add_Sender.
        /// </summary>
        public void AddToReceiveblock(Receive_block receiveblock, data_RECEIVER data, System.Int32 position)
        {
            if (position == -1)
            {
                receiveblock.Receivers.Add(data);
            }
            else
            {
                receiveblock.Receivers.Insert(position, data);
            }

            this.InvokePropertyChanged("Receiveblocks");
        }



        #endregion


        #region PingAndUpload

        /// <summary>
        /// FTP and SimuV10 members need an address classified "ipaddr" and are pinged through
        /// Uploader.PingHost. File members are probed by creating and deleting an empty
        /// pingtest.tst in the folder, and any exception there gives false. Every other upload type
        /// gives false.
        /// </summary>
        public async System.Threading.Tasks.Task Ping()
        {
            //run in task, on unrelated thread   
            if ((Is_ftp) || (Is_simu))
            {
                if (Helpers.PathInfo(IP_address) == "ipaddr")
                {
                    // Task.Run keeps the blocking ping off the caller's thread; Pingable is
                    // assigned after the await returns.
                    Pingable = await System.Threading.Tasks.Task.Run(() => { return Uploader.PingHost(IP_address); });
                }
                else
                {
                    Pingable = false;
                }
            } else
            {
                
                if (Is_file)
                {
                    if (Helpers.PathInfo(IP_address) == "folder")
                    {
                        try
                        {
                            // The empty using block only creates (or truncates) the probe file and
                            // closes it before the delete.
                            using (StreamWriter sw = new StreamWriter(System.IO.Path.Combine(IP_address, "pingtest.tst")))
                            {
                            }
                            System.IO.File.Delete(System.IO.Path.Combine(IP_address, "pingtest.tst"));

                        }
                        catch (Exception)
                        {
                            Pingable = false;
                            return;
                        }

                        Pingable = true;
                    } else
                    {
                        Pingable = false;
                    }
                    
                } else
                {
                    Pingable = false;
                }


            }

            

        }



        /// <summary>
        /// Uses the address, port and credentials passed in rather than this member's properties.
        /// Uploader's message output is discarded, and only the boolean result is stored, in
        /// SendUploaded or ReceiveUploaded according to isSend.
        /// </summary>
        public async System.Threading.Tasks.Task Upload(Boolean isSend, String IPaddress, Int32 port, String Targetpath, String Targetfilename, String SourceFilename, String UserId, String Password )
        {
            //run in task, on unrelated thread  

            Boolean result;

            result = await System.Threading.Tasks.Task.Run(() =>
            {



                String _message;
                return Uploader.UploadFile(IPaddress, port, Targetpath, Targetfilename, SourceFilename, UserId, Password, out _message);
                }
            
            
            );

            if (isSend == true)
            {
                SendUploaded = result;
            }
            else
            {
                ReceiveUploaded = result;
            }

            
        }


        

        public async System.Threading.Tasks.Task Upload_Web(Boolean isSend, String IPaddress, String SourceFilename)
        {

            // SimuInstance must split into at least two non-empty colon-separated parts, and only
            // the first is used, as an integer: "2:abc" gives instance 2. Too few parts or a
            // non-numeric first part returns early, leaving the upload flags unchanged.
            String[] parts = SimuInstance.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);



            if (Enumerable.Count(parts) >= 2)
            {

                int instance;
                try
                {
                    instance = Int32.Parse(parts[0]);
                } catch(Exception)
                {
                    return;
                }




                Boolean result = false;


                result = await System.Threading.Tasks.Task.Run(() => 
                {
                    
                    
                    
                    return Uploader.PostFile_Web("http://" + IPaddress + "/", SourceFilename, (isSend ? "s" : "r"), SimuName, instance); 
                
                } );


                if (isSend == true)
                {
                    SendUploaded = result;
                }
                else
                {
                    ReceiveUploaded = result;
                }
            }



        }

        #endregion


        #region exportfiletext

        /// <summary>
        /// Lines are built in order: header, blank line, marker line, one line per sender, blank
        /// line. Each passes through writeline_withChecksum, which appends it and updates the
        /// running checksum. The final checksum line is added directly, so it is not part of its
        /// own sum.
        /// </summary>
        public List<String> MakeSendmapFile(Boolean WithChecksum)
        {

            List<String> retval = new List<String>();

            int checksum = 0;




            //header
            data_header_SENDER header = new data_header_SENDER();
            header.Guid = Plant.ActiveGUID;
            header.protocol = "sendmap";
            header.version = "1.0.0.0";
            header.application = Name;
            header.handoff = Handoff;
            header.release = Release;
            header.comment = Comment;
            header.System_ID = System_Id_Sender;
            header.Sender = Id;
            header.Cycle = Cycletime;
            // The header records the sender count, so it matches the number of sender lines that
            // follow.
            header.size_SENDER = Senders.Count();

            foreach (String line in header.write())
            {
                Fileparser.writeline_withChecksum(retval, ref checksum, line);
            }

            Fileparser.writeline_withChecksum(retval, ref checksum, "");



            //senders

            Fileparser.writeline_withChecksum(retval, ref checksum, "* sender data ********************************************************* {");

            foreach (dynamic item in Senders)
            {
                // Each item must be a data_SENDER or the cast throws.
                data_SENDER sender = (data_SENDER)item;
                Fileparser.writeline_withChecksum(retval, ref checksum, sender.Write());
            }

            Fileparser.writeline_withChecksum(retval, ref checksum, "");




            // Without a checksum a fixed value is written instead, so the last line keeps the same
            // "//checksum," form either way.
            if (WithChecksum == false)
            {
                checksum = 11223399;
            }

            retval.Add("//checksum," + checksum);




            return retval;

        }


        /// <summary>
        /// Follows the same scheme as MakeSendmapFile, except that each receive block writes
        /// several lines and each block is followed by its own blank line. With no blocks, the
        /// marker line is the last line before the checksum.
        /// </summary>
        public List<String> MakeReceivemapFile(Boolean WithChecksum)
        {
            List<String> retval = new List<String>();

            int checksum = 0;




            //header
            data_header_RECEIVER header = new data_header_RECEIVER();
            header.Guid = Plant.ActiveGUID;
            header.protocol = "receivemap";
            header.version = "1.0.0.0";
            header.application = Name;
            header.handoff = Handoff;
            header.release = Release;
            header.comment = Comment;
            // System_Id_Sender returns the same identifier as System_Id_Receiver, so the header
            // value is the same whichever is used.
            header.System_ID = System_Id_Sender;
            header.Receiver = Id;
            header.Receivers = Receiveblocks.Count();

            foreach (String line in header.write())
            {
                Fileparser.writeline_withChecksum(retval, ref checksum, line);
            }

            Fileparser.writeline_withChecksum(retval, ref checksum, "");



            //receive blocks

            Fileparser.writeline_withChecksum(retval, ref checksum, "* receiver blocks data ********************************************************* {");

            foreach (dynamic item in Receiveblocks)
            {
                Receive_block block = (Receive_block)item;
                foreach (String line in block.Write())
                {
                    Fileparser.writeline_withChecksum(retval, ref checksum, line);
                }

                Fileparser.writeline_withChecksum(retval, ref checksum, "");
            }






            if (WithChecksum == false)
            {
                checksum = 11223399;
            }

            retval.Add("//checksum," + checksum);




            return retval;
        }



        #endregion


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional invoke makes raising with no subscribers a no-op; handlers run on
        /// whichever thread calls this.
        /// </summary>
        public void InvokePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }






    }
}
