/*
 * Holds one shared model of an interconnect project: the members, the handoff packages, the login
 * state and the selections made in the main window's selectors. Init or LoadProject must run
 * before anything reads Members, because the constructor leaves it null. LoadProject empties the
 * load folder, unpacks a zip archive there and reads an index file section by section, passing
 * each sender and receiver file to Fileparser. SaveProject does the reverse into the save folder
 * and zips the result. Transfer and CreateMapSCPs first write each member's map files to a temp
 * folder, then copy or upload them.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;

namespace InterconnectMapper
{
    // ------------------------ Model ----------------------------
    public class plant : INotifyPropertyChanged
    {
        // das ist der zentrale Datenhandler

        static plant _Instance;

        /// <summary>
        /// Only Init creates this, and only when the main window's Visu_Data flag is on.
        /// ReceiveData dereferences it without a null check. ReceiveCounter and DataWasReceived
        /// also dereference it once a Visu member is selected and the Visu list has an ItemsSource.
        /// </summary>
        public UDPReceiver TheUDPReceiver;
        public const string Password_Salt = "SaltyMcSalt";

        /// <summary>
        /// Runs before the first use of any static member, so Instance is filled before anyone can
        /// read it.
        /// </summary>
        static plant()
        {
            _Instance = new plant();
        }
        /// <summary>
        /// Private, so the object built by the static constructor is the only instance. Members and
        /// thePackages stay null here until Init or LoadProject assigns them. The identifier is
        /// written to the field directly, so no PropertyChanged is raised and the setter's trimming
        /// and eight-character cut are bypassed.
        /// </summary>
        plant()
        {
            _activeGUID = "";
            globalSystemIdentifier = MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8408);
            loginpassword = "";
            newLoginpassword = "";
            passwordHash = "";
        }

        public static plant Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Instance; }
        }

        /// <summary>
        /// Casts the application's main window on every read. Every selector-based property below
        /// goes through it, so they work only once the main window is a MainWindow, and only on the
        /// WPF thread that owns its controls.
        /// </summary>
        public MainWindow TheMainWindow { get { return (MainWindow)System.Windows.Application.Current.MainWindow; } }

        Packages _thePackages;
        /// <summary>
        /// Init and LoadProject replace this with a new, empty Packages. SaveProject prunes it and
        /// writes its list into the index file.
        /// </summary>
        public Packages thePackages { get { return _thePackages; } set { _thePackages = value; } }
        
        /// <summary>
        /// Declared as a collection of object, but the code in this class treats every entry as a
        /// Member: it uses casts and typed foreach loops, which throw on any other type.
        /// </summary>
        ObservableCollection<object> _members;

        public ObservableCollection<object> Members 
        { 
            get { return _members; }
            // Replacing the collection raises no change notification of its own. LoadProject
            // raises its own notifications at the end instead.
            set { _members = value; }  
        }

        string _activeGUID;

        /// <summary>
        /// LoadProject sets this from each parsed sender or receiver file header, so the last file
        /// read decides the value. SaveProject replaces it with a fresh value from Helpers.GetGUID
        /// before writing.
        /// </summary>
        public string ActiveGUID
        {
            get { return _activeGUID; }
            set
            {
                _activeGUID = value;
                InvokePropertyChanged("ActiveGUID");
            }
        }

        /// <summary>
        /// Maps the Send_Memberselector's SelectedIndex straight onto Members, which assumes the
        /// selector lists the members in the same order. An index of -1 (nothing selected) or one
        /// past the end returns null.
        /// </summary>
        public Member activeMember_SENDER
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                int selectedIndex = TheMainWindow.Send_Memberselector.SelectedIndex;

                if (selectedIndex >= 0 && selectedIndex < Members.Count)
                {
                    return Members[selectedIndex] as Member;
                }
                else
                {
                    return null;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Finds the position of the first entry equal to value under ==. A null value, or
                // one not in Members, gives -1, which clears the selector. Example: with three
                // members and value being the second one, index 1 is selected.
                int indexSelected = -1;
                if (value != null)
                {
                    bool Found = false;
                    int currentIndex = 0;
                    foreach (var i in Members)
                    {
                        if ((Member)i == value)
                        {
                            Found = true;
                            break;
                        }
                        currentIndex += 1;
                    }
                    if (Found)
                    {
                        indexSelected = currentIndex;
                    }
                    else { indexSelected = -1; }
                }

                // Writes the index and notifies only when it changes. This avoids a redundant
                // SelectedIndex change and a duplicate PropertyChanged when the selector already
                // shows the member.
                if (TheMainWindow.Send_Memberselector.SelectedIndex != indexSelected)
                {
                    TheMainWindow.Send_Memberselector.SelectedIndex = indexSelected;
                    InvokePropertyChanged("activeMember_SENDER");
                }
            }
        }
        /// <summary>
        /// Same scheme as activeMember_SENDER, but driven by Receive_Memberselector.
        /// </summary>
        public Member activeMember_RECEIVER
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                int selectedIndex = TheMainWindow.Receive_Memberselector.SelectedIndex;

                if (selectedIndex >= 0 && selectedIndex < Members.Count)
                {
                    return Members[selectedIndex] as Member;
                }
                else
                {
                    return null;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                int indexSelected = -1;
                if (value != null)
                {
                    bool Found = false;
                    int currentIndex = 0;
                    foreach (var i in Members)
                    {
                        if ((Member)i == value)
                        {
                            Found = true;
                            break;
                        }
                        currentIndex += 1;
                    }
                    if (Found)
                    {
                        indexSelected = currentIndex;
                    }
                    else { indexSelected = -1; }
                }

                if (TheMainWindow.Receive_Memberselector.SelectedIndex != indexSelected)
                {
                    TheMainWindow.Receive_Memberselector.SelectedIndex = indexSelected;
                    InvokePropertyChanged("activeMember_RECEIVER");
                }
            }
        }
        /// <summary>
        /// Resolves in two steps: first the receiving member from Receive_Memberselector, then that
        /// member's block at Receiveblock_Memberselector's index. Returns null when no member is
        /// selected or the block index is outside that member's Receiveblocks. Each mention of
        /// activeMember_RECEIVER reads the selector again.
        /// </summary>
        public Receive_block activeReceiveblock_RECEIVER
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (activeMember_RECEIVER != null)
                {
                    int selectedBlockIndex = TheMainWindow.Receiveblock_Memberselector.SelectedIndex;

                    if (selectedBlockIndex >= 0 && selectedBlockIndex < activeMember_RECEIVER.Receiveblocks.Count)
                    {
                        if (activeMember_RECEIVER.Receiveblocks.Count>selectedBlockIndex)
                        {
                            return activeMember_RECEIVER.Receiveblocks[selectedBlockIndex] as Receive_block;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Looks for the block only in the currently selected receiving member's
                // Receiveblocks. If no member is selected, or value is null or not among those
                // blocks, the block selector is set to -1.
                int indexSelected;
                if (activeMember_RECEIVER != null)
                {
                    if (value == null) { indexSelected = -1; }
                    else
                    {
                        bool Found = false;
                        int currentIndex = 0;
                        foreach (var i in activeMember_RECEIVER.Receiveblocks)
                        {
                            if ((Receive_block)i == value)
                            {
                                Found = true;
                                break;
                            }
                            currentIndex += 1;
                        }
                        if (Found)
                        {
                            indexSelected = currentIndex;
                        }
                        else { indexSelected = -1; }
                    }
                }
                else { indexSelected = -1; }

                if (TheMainWindow.Receiveblock_Memberselector.SelectedIndex != indexSelected)
                {
                    TheMainWindow.Receiveblock_Memberselector.SelectedIndex = indexSelected;
                    InvokePropertyChanged("activeReceiveblock_RECEIVER");
                }
            }
        }
        /// <summary>
        /// Reports whether two members share an Id, stopping at the first repeat. Example: Ids 1,
        /// 2, 1 return true when the third member is reached, and Ids 1, 2, 3 return false. It
        /// reads _members directly, so Members must already exist.
        /// </summary>
        public bool Has_DoubleId
        {
            get
            {
                bool Found = false;
                var seenIds = new List<int>();
                foreach (var elem in _members)
                {
                    Member me = elem as Member;
                    if (seenIds.Contains(me.Id)) { Found = true; break; }
                    seenIds.Add(me.Id);
                }
                return Found;
            }
        }
        /// <summary>
        /// Only members with Is_ftp set and a non-empty IP_address are counted. File or simulation
        /// members that share a path never trigger it, and neither do FTP members with an empty
        /// address. Example: two FTP members at one address give true, and one FTP and one file
        /// member at that address give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool Has_DoubleADDR()
        {
            bool Found = false;
            var seenAddresses = new List<string>();
            foreach (var elem in _members)
            {
                Member me = elem as Member;
                if (me.Is_ftp)
                {
                    if (me.IP_address != "")
                    {
                        if (seenAddresses.Contains(me.IP_address)) { Found = true; break; }
                        seenAddresses.Add(me.IP_address);
                    }
                }
            }
            return Found;
        }
        /// <summary>
        /// Builds the warning text from looked-up strings, adding one piece for each check that
        /// fails. The result is empty when both checks pass, so callers can test for an empty
        /// string to see whether there is a warning.
        /// </summary>
        public string Warning
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string s = "";
                if (Has_DoubleId) { s += MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8598); }
                if (Has_DoubleADDR()) { s += MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8624); }
                // The leading piece is added after both checks have run, so it appears once, ahead
                // of whichever pieces were added.
                if (s != "") { s = MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8650) + s; }
                return s;
            }
        }

        string globalSystemIdentifier;
        /// <summary>
        /// Init resets this through the setter, and LoadProject overwrites it with each sender or
        /// receiver file header it reads.
        /// </summary>
        public string GlobalSystemIdentifier
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return globalSystemIdentifier;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Null becomes empty; any other value is trimmed and then cut to at most eight
                // characters. Example: "  ABCDEFGHIJ " is trimmed to "ABCDEFGHIJ" and stored as
                // "ABCDEFGH"; "AB" is stored as "AB".
                string newValue = "";
                if (value != null)
                {
                    newValue = value.Trim();
                }
                if (newValue.Length>8)
                {
                    newValue = newValue.Remove(8);
                }
                globalSystemIdentifier = newValue;
                InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8672));
            } 
        }
        
        string loginpassword;
        /// <summary>
        /// Setting the login password also copies it into NewLoginpassword and recomputes
        /// IsLoggedin. PasswordHash must already hold the project's hash for that check to mean
        /// anything. LoadProject uses the value current at load time as the key for member
        /// passwords.
        /// </summary>
        public string Loginpassword
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return loginpassword;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                loginpassword = value;
                NewLoginpassword = value;
                // Crypto.CheckPasswordAgainstHash receives the typed password, a looked-up string
                // and the stored hash. The result goes through the IsLoggedin setter so that its
                // notifications fire.
                IsLoggedin = Crypto.CheckPasswordAgainstHash(loginpassword, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8720), PasswordHash);
                // Every member is asked to raise PropertyChanged for a looked-up name, so
                // member-level bindings re-evaluate after the login state changes.
                foreach (var i in Members)
                {
                    (i as Member).InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(6950));
                }
                InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8746));
            }
        }

        string newLoginpassword;
        public string NewLoginpassword
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return newLoginpassword;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only stores the value and notifies. The Loginpassword setter also overwrites it
                // each time it runs.
                newLoginpassword = value;
                InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8776));
            }
        }

        bool isLoggedin;
        public bool IsLoggedin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isLoggedin;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isLoggedin = value;
                InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8812));
                InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8836));
            }
        }
        /// <summary>
        /// Computed from the same field as IsLoggedin and has no setter, so its value changes only
        /// when IsLoggedin is set.
        /// </summary>
        public bool IsNotLoggedin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (!isLoggedin);
            }
        }

        string passwordHash;
        /// <summary>
        /// Plain storage with no change notification. LoadProject fills it from the index file and
        /// SaveProject writes it back. Setting it does not rerun the login check, which runs only
        /// when Loginpassword is set.
        /// </summary>
        public string PasswordHash
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return passwordHash;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                passwordHash = value;
            }
        }

        /// <summary>
        /// Picks a member by Visu_Memberselector's index and looks up that member's Id in
        /// TheUDPReceiver.AllReceivedData. Returns 0 when nothing is selected or Visu_Datalist has
        /// no ItemsSource.
        /// </summary>
        public int ReceiveCounter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                int selectedIndex = TheMainWindow.Visu_Memberselector.SelectedIndex;

                if (selectedIndex >= 0 && TheMainWindow.Visu_Datalist.ItemsSource != null)
                {
                    Member ActiveMember = Members[selectedIndex] as Member;
                    {
                        return TheUDPReceiver.AllReceivedData[ActiveMember.Id].ReceiveCounter;
                    }
                }
                else { return 0; }
            }
        }

        /// <summary>
        /// Follows the same selection path as ReceiveCounter, but reads the DataWasReceived flag
        /// from the same entry. Returns false under the same no-selection conditions.
        /// </summary>
        public bool DataWasReceived
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                int selectedIndex = TheMainWindow.Visu_Memberselector.SelectedIndex;

                if (selectedIndex >= 0 && TheMainWindow.Visu_Datalist.ItemsSource != null)
                {
                    Member ActiveMember = Members[selectedIndex] as Member;
                    {
                        return TheUDPReceiver.AllReceivedData[ActiveMember.Id].DataWasReceived;
                    }
                }
                else { return false; }
            }
        }
        /// <summary>
        /// Plain inverse of DataWasReceived, so it also depends on the Visu selector and
        /// TheUDPReceiver.
        /// </summary>
        public bool DataWasReceived_not
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return !DataWasReceived;
            }
        }

        /// <summary>
        /// The receive blocks that concern the member selected in the Visu tab (found as
        /// ReceiveCounter finds it): its own blocks, timed against the Cycletime of the member
        /// with the block's Id, and other members' blocks with its Id, timed against its
        /// Cycletime. Each comes as (own block, Timeout shorter than that Cycletime).
        /// </summary>
        IEnumerable<Tuple<bool, bool>> VisuMemberBlocks()
        {
            // Because this is an iterator, none of this runs until a Count_ property enumerates
            // it. Each enumeration reads the Visu selector again.
            int selectedIndex = TheMainWindow.Visu_Memberselector.SelectedIndex;
            if (selectedIndex < 0 || TheMainWindow.Visu_Datalist.ItemsSource == null) yield break;
            Member visuMember = Members[selectedIndex] as Member;
            foreach (Member member in Members)
            {
                foreach (Receive_block block in member.Receiveblocks)
                {
                    if (member == visuMember)
                    {
                        // Helpers.GetElementWithCertainId looks up the member whose Id equals the
                        // block's Id. If no such member exists, the second tuple value is false,
                        // so the block counts toward Count_ok.
                        Member sender = Helpers.GetElementWithCertainId(Members, block.Id, out int index) as Member;
                        // Example: a block Timeout of 50 against a Cycletime of 100 yields (true,
                        // true); a Timeout of 100 or 150 yields (true, false), because the test is
                        // strictly less than.
                        yield return Tuple.Create(true, sender != null && block.Timeout < sender.Cycletime);
                    }
                    else if (block.Id == visuMember.Id)
                    {
                        // A block of another member counts only when its Id equals the Visu
                        // member's Id. Blocks that match neither case yield nothing.
                        yield return Tuple.Create(false, block.Timeout < visuMember.Cycletime);
                    }
                }
            }
        }
        /// <summary>
        /// Counts tuples from both kinds whose Timeout is not shorter than the Cycletime. Example:
        /// the tuples (true,false), (false,true) and (true,true) give Count_ok 1,
        /// Count_not_sufficient_sendtimeout 1 and Count_not_sufficient_receivetimeout 1.
        /// </summary>
        public int Count_ok
        {
            get { return VisuMemberBlocks().Count(b => !b.Item2); }
        }
        /// <summary>
        /// Blocks of other members aimed at the Visu member whose Timeout is shorter than the Visu
        /// member's Cycletime.
        /// </summary>
        public int Count_not_sufficient_sendtimeout
        {
            get { return VisuMemberBlocks().Count(b => !b.Item1 && b.Item2); }
        }
        /// <summary>
        /// The Visu member's own blocks whose Timeout is shorter than the Cycletime of the member
        /// with the block's Id.
        /// </summary>
        public int Count_not_sufficient_receivetimeout
        {
            get { return VisuMemberBlocks().Count(b => b.Item1 && b.Item2); }
        }

        /// <summary>
        /// Reads and writes go straight through to TheUDPReceiver, so TheUDPReceiver must exist
        /// before either is used.
        /// </summary>
        public bool ReceiveData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return TheUDPReceiver.ReceiveData;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                TheUDPReceiver.ReceiveData = value;
                InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8866));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InvokePropertyChanged(string propertyName)
        {
            // Nothing is raised while no handler is attached. The method is public, so any caller
            // can raise a notification for any name.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Starts a fresh, empty project: new Members and packages, with the system identifier
        /// reset through its setter, which trims, cuts to eight characters and notifies. Any
        /// earlier members are dropped along with the old collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init()
        {
            Members = new ObservableCollection<object>();
            thePackages = new Packages();
            GlobalSystemIdentifier = MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8408);

            if (TheMainWindow.Visu_Data)
            {
                // The receiver is constructed with 1805 and IdToListen set to 1 only the first
                // time. Later Init calls reuse it but call Receive again each time. When Visu_Data
                // is off, no receiver is created.
                if (TheUDPReceiver == null) { TheUDPReceiver = new UDPReceiver(1805) { IdToListen = 1 }; }
                TheUDPReceiver.Receive();
            }
            
        }

        /// <summary>
        /// Resolves relativePath against baseFolder, using the current directory when baseFolder is
        /// empty, and throws InvalidDataException unless the result starts with the base folder
        /// plus a separator, compared case-insensitively. Example: with base /data/load, "../x.bin"
        /// resolves outside the folder and throws, while "sub/a.bin" passes. The returned path is
        /// built from the unresolved baseFolder and relativePath, not from the full path used for
        /// the check.
        /// </summary>
        private static string CombineInsideFolder(string baseFolder, string relativePath)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // Adding the separator makes a sibling folder such as "load2" fail the prefix test
            // against "load" instead of passing as a prefix match.
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Project entry refers to a file outside the project folder: " + relativePath);
            }
            return Path.Combine(baseFolder, relativePath);
        }

        /// <summary>
        /// Replaces the whole model with the contents of a project archive. The index file is read
        /// as a state machine. The first header line starts the first section, and each later
        /// header moves on one section in a fixed order: package lines, sender file entries,
        /// receiver file entries, then per-member settings. A header out of order leaves the
        /// following lines handled by the wrong section or ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadProject(string Filename)
        {
            // Each regex both recognises a line and, through Replace with a looked-up replacement
            // string, pulls a single field out of it. The same replacement string extracts the
            // numeric Id in every branch, and another extracts the value.
            Regex rg_pack = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8892));
            Regex rg_sendblock = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8940));
            Regex rg_receiveblock = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(8984));
            Regex rg_SimuName = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9092));
            Regex rg_SimuInstance = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9146));
            Regex rg_UploadType = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9034));
            Regex rg_IP_address = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9206));
            Regex rg_Login = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9248));
            Regex rg_Password = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9296));
            Regex rg_passwordHash = new Regex(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9346));

            // The new collections are assigned before any file is touched. If parsing fails
            // part-way, the model is left partly filled rather than restored to the previous
            // project.
            Members = new ObservableCollection<object>();
            thePackages = new Packages();

            // Only the files directly inside the load folder are deleted; subfolders stay. Without
            // this step, ExtractToDirectory would throw on any entry whose file already exists
            // there.
            var directory = new DirectoryInfo(MainWindow.User_path_load);
            foreach (var file in directory.GetFiles())
            {
                file.Delete(); 
            }
            ZipFile.ExtractToDirectory(Filename, MainWindow.User_path_load);

            var lines = File.ReadAllLines(Path.Combine(MainWindow.User_path_load, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9390)));
            // CurrentSection starts in a state that only waits for the first header, so any lines
            // before that header are skipped.
            string CurrentSection = MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9416);
            foreach (var i in lines)
            {
                if (CurrentSection == MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9416))
                {
                    // Header lines change the state and are skipped with continue. Inside a
                    // section, lines that match none of its patterns are ignored.
                    if (i.StartsWith(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9518))) { CurrentSection = MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9428); continue; }
                }
                else if (CurrentSection == MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9428))
                {
                    if (i.StartsWith(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9540))) { CurrentSection = MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9448); continue; }
                    // A package line yields an integer, a name and a file path.
                    // CombineInsideFolder keeps the path inside the load folder and throws for an
                    // entry that points elsewhere, which aborts the whole load.
                    if (rg_pack.IsMatch(i))
                    {
                        thePackages.Add(
                        int.Parse(rg_pack.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524))),
                        rg_pack.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(532)),
                        CombineInsideFolder(MainWindow.User_path_load, rg_pack.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9560))));
                        continue;
                    }
                }
                else if (CurrentSection == MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9448))
                {
                    if (i.StartsWith(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9568))) { CurrentSection = MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9466); continue; }
                    // The whole line doubles as the sender file's name. The Id is taken from it,
                    // and then the same line is resolved inside the load folder and passed to
                    // Fileparser.parse_SENDER.
                    if (rg_sendblock.IsMatch(i))
                    {
                        var Id = int.Parse(rg_sendblock.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524)));
                        // A member already created by an earlier line with the same Id is reused.
                        // This is how a sender entry and a receiver entry for one Id end up in a
                        // single member.
                        var Member = Helpers.GetElementWithCertainId(Members, Id, out int SelIndex) as Member;
                        if (Member == null)
                        {
                            Member = new Member() { Id = Id };
                        }

                        Fileparser.parse_SENDER(CombineInsideFolder(MainWindow.User_path_load, i), out data_header_SENDER output_header, out List<data_SENDER> output_Senders);

                        Member.Handoff = output_header.handoff;
                        // Each sender or receiver file overwrites the system identifier and
                        // ActiveGUID, so the header of the last file read decides both.
                        GlobalSystemIdentifier = output_header.System_ID;
                        Member.Comment = output_header.comment;
                        // Only sender files set Cycletime. Receiver headers supply Handoff and
                        // Comment, so a member with only a receiver entry keeps its default
                        // Cycletime.
                        Member.Cycletime = output_header.Cycle;
                        ActiveGUID = output_header.Guid;
                        foreach (data_SENDER Sender in output_Senders)
                        {
                            Member.Add_Sender(Sender, -1);
                        }

                        // The presence check is repeated, and the member is appended only if no
                        // member with that Id is in Members yet. A reused member is therefore
                        // never added twice.
                        Helpers.GetElementWithCertainId(Members, Id, out int foundIndex);
                        if (foundIndex == -1) { Members.Add(Member); }


                        continue;
                    }
                }
                else if (CurrentSection == MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9466))
                {
                    if (i.StartsWith(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9592))) { CurrentSection = MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9488); continue; }
                    // Same steps as the sender branch, but through Fileparser.parse_RECEIVER and
                    // Add_Receiveblock.
                    if (rg_receiveblock.IsMatch(i))
                    {
                        var Id = int.Parse(rg_receiveblock.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524)));

                        var Member = Helpers.GetElementWithCertainId(Members, Id, out int SelIndex) as Member;
                        if (Member == null)
                        {
                            Member = new Member() { Id = Id };
                        }

                        Fileparser.parse_RECEIVER(CombineInsideFolder(MainWindow.User_path_load, i), out data_header_RECEIVER output_header, out List<Receive_block> output_Receive_blocks);

                        Member.Handoff = output_header.handoff;
                        Member.Comment = output_header.comment;
                        ActiveGUID = output_header.Guid;

                        GlobalSystemIdentifier = output_header.System_ID;
                        foreach (Receive_block ReceiveBlock in output_Receive_blocks)
                        {
                            Member.Add_Receiveblock(ReceiveBlock, -1);
                        }

                        Helpers.GetElementWithCertainId(Members, Id, out int foundIndex);
                        if (foundIndex == -1) { Members.Add(Member); }

                        continue;
                    }
                }
                else if (CurrentSection == MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9488))
                {
                    // Each settings line carries an Id and a value, and the value is written to
                    // every member with that Id. Lines for Ids with no member are dropped, so
                    // settings take effect only for members created by the sender and receiver
                    // sections above.
                    if (rg_SimuName.IsMatch(i))
                    {
                        var Id = int.Parse(rg_SimuName.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524)));
                        string simuName = rg_SimuName.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(532));

                        foreach (var member in Members)
                        {
                            if ((member as Member).Id == Id)
                            {
                                (member as Member).SimuName = simuName;
                            }
                        }
                    }
                    if (rg_SimuInstance.IsMatch(i))
                    {
                        var Id = int.Parse(rg_SimuInstance.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524)));
                        string simuInstance = rg_SimuInstance.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(532));

                        foreach (var member in Members)
                        {
                            if ((member as Member).Id == Id)
                            {
                                (member as Member).SimuInstance = simuInstance;
                            }
                        }

                        continue;
                    }
                    if (rg_UploadType.IsMatch(i))
                    {
                        var Id = int.Parse(rg_UploadType.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524)));
                        string uploadType = rg_UploadType.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(532));

                        foreach (var member in Members)
                        {
                            if ((member as Member).Id == Id)
                            {
                                (member as Member).UploadType = uploadType;
                            }
                        }

                        continue;
                    }
                    if (rg_IP_address.IsMatch(i))
                    {
                        int Id = int.Parse(rg_IP_address.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524)));
                        string IP_address = rg_IP_address.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(532));

                        foreach (var member in Members)
                        {
                            if ((member as Member).Id == Id)
                            {
                                (member as Member).IP_address = IP_address;
                            }
                        }

                        continue;
                    }
                    if (rg_Login.IsMatch(i))
                    {
                        var Id = int.Parse(rg_Login.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524)));
                        string Login = rg_Login.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(532));
                        foreach (var member in Members)
                        {
                            if ((member as Member).Id == Id)
                            {
                                (member as Member).Login = Login;
                            }
                        }
                        continue;
                    }
                    if (rg_Password.IsMatch(i))
                    {
                        var Id = int.Parse(rg_Password.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524)));
                        string Password_encrypted = rg_Password.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(532));
                        foreach (var member in Members)
                        {
                            if ((member as Member).Id == Id)
                            {
                                Member target = member as Member;
                                target.Password_encrypted = Password_encrypted;
                                
                                // Decryption uses the login password set before the load as the
                                // key. If that key or the cipher is null or empty, only
                                // Password_encrypted is stored and Password is not set. Logging in
                                // before loading is therefore what makes the stored member
                                // passwords readable.
                                string key = Loginpassword;
                                string cipher = Password_encrypted;
                                if (key != ""	&&	key	!=	null	&&	cipher	!=	""	&&	cipher != null)
                                {
                                    target.Password = Crypto.Decrypt(cipher, key);
                                }
                            }
                        }
                        continue;
                    }
                    if (rg_passwordHash.IsMatch(i))
                    {
                        // The hash is pulled out with the same replacement string used for Ids
                        // elsewhere. Storing it does not rerun the login check.
                        PasswordHash = rg_passwordHash.Replace(i, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(524));
                        continue;
                    }
                }
            }
            // Two change notifications for looked-up names are raised once, after the whole file
            // has been read.
            InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9624));
            InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9650));
        }
        /// <summary>
        /// Writes the model into the save folder and zips that folder to Filename, replacing any
        /// existing file. First it changes the model in memory: it removes packages whose handoff
        /// no member uses and receive blocks with no receivers. These removals stay in effect after
        /// saving. Every save assigns a new ActiveGUID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveProject(string Filename)
        {
            ActiveGUID = Helpers.GetGUID();

            var directory = new DirectoryInfo(MainWindow.User_path_save);
            foreach (var file in directory.GetFiles())
            {
                file.Delete();
            }


            // delete handoff-packages if not existent anymore in active parts
            var HandoffList = new List<int>();
            // Collects each distinct Handoff of the members. Example: Handoffs 3, 3 and 5 give {3,
            // 5}, and a package stored under key 7 is then removed.
            foreach (var i in Members)
            {
                Member mem = i as Member;
                if (!HandoffList.Contains(mem.Handoff)) { HandoffList.Add(mem.Handoff); }
            }
            // Package keys are copied to a list first, so RemoveHandoff does not change
            // AllPackages while it is being enumerated.
            var toRemove = new List<int>();
            foreach (var i in thePackages.AllPackages)
            {
                if (!toRemove.Contains(i.Key)) { toRemove.Add(i.Key); }
            }
            foreach (var i in toRemove)
            {
                if (!HandoffList.Contains(i)) { thePackages.RemoveHandoff(i); }
            }


            // receive blocks to remove
            foreach (var memb in Members)
            {
                // Empty blocks are collected in a separate list and removed afterwards, because
                // removing from Receiveblocks inside its own foreach would throw.
                var listItemsToRemove = new List<Receive_block>() { };
                foreach (var item in (memb as Member).Receiveblocks)
                {
                    if ((item as Receive_block).Receivers.Count == 0)
                    {
                        listItemsToRemove.Add(item as Receive_block);
                    }
                }
                foreach (var item in listItemsToRemove)
                {
                    (memb as Member).Receiveblocks.Remove(item as Receive_block);
                }
            }

            // The index file is written in the section order that LoadProject expects, each
            // section opened by the header string its state machine waits for next.
            using (var outputFile = new StreamWriter(Path.Combine(MainWindow.User_path_save, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9668))))
            {
                outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9518));
                foreach (var Package in thePackages.AllPackages_List)
                {
                    outputFile.WriteLine(Package.Handoff + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4646) + Package.Devicename + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4646) + Package.Packagefilename);
                }
                outputFile.WriteLine();

                outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9540));
                foreach (var member in Members)
                {
                    // Each entry's text is built from the member Id with the same strings used
                    // below to name that member's map file, so the index entry and the file match.
                    outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9694) + (member as Member).Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9714));
                }
                outputFile.WriteLine();

                outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9568));
                foreach (var member in Members)
                {
                    outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9728) + (member as Member).Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9754));
                }
                outputFile.WriteLine();

                outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9592));
                // The hash line is written once, before the per-member settings, and the settings
                // for each member are set off by a blank line.
                outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9768) + PasswordHash);
                foreach (var member in Members)
                {
                    Member m = member as Member;
                    outputFile.WriteLine();
                    outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9798) + m.Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4646) + m.SimuName);
                    outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9820) + m.Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4646) + m.SimuInstance);
                    outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9850) + m.Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4646) + m.UploadType);
                    outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9876) + m.Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4646) + m.IP_address);
                    outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9886) + m.Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4646) + m.Login);
                    // Only the encrypted password is written; the decrypted Password is never
                    // stored in the project.
                    outputFile.WriteLine(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9902) + m.Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4646) + m.Password_encrypted + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4646));
                }
            }

            foreach (var member in Members)
            {
                Member m = member as Member;
                // The map builders are called with false here, while Transfer and CreateMapSCPs
                // pass true.
                File.WriteAllLines((Path.Combine(MainWindow.User_path_save, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9694) + m.Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9714))), m.MakeSendmapFile(false));
                File.WriteAllLines((Path.Combine(MainWindow.User_path_save, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9728) + m.Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9754))), m.MakeReceivemapFile(false));
            }
            foreach (var i in thePackages.AllPackages_List)
            {
                // Package files are copied from the load folder, where the last LoadProject
                // extracted them. CombineInsideFolder throws for names that leave either folder,
                // and File.Copy without overwrite throws if a file with that name is already in
                // the save folder.
                File.Copy(CombineInsideFolder(MainWindow.User_path_load, i.Packagefilename), CombineInsideFolder(MainWindow.User_path_save, i.Packagefilename));
            }
            // Deleting first is needed because CreateFromDirectory throws when the target file
            // exists. File.Delete does nothing when the file is absent.
            File.Delete(Filename);
            ZipFile.CreateFromDirectory(MainWindow.User_path_save, Filename);
        }

        /// <summary>
        /// Appends an empty member with the Id from Helpers.GetNextFreeId. A result of 0 or less
        /// adds nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add()
        {
            int nextFreeId = Helpers.GetNextFreeId(Members);
            if (nextFreeId > 0) { Members.Add(new Member() { Id = nextFreeId }); }
        }
        /// <summary>
        /// Swaps the first marked member with the one before it. Nothing happens with fewer than
        /// two members, with no member marked (-1), or when the marked member is already first (0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveUp()
        {
            var Members_count = Members.Count();
            if (Members_count > 1)
            {
                GetMarkedMember(out int SelId, out Member SelectedMember);
                if (SelId > 0)
                {
                    Member e = Members[SelId - 1] as Member;
                    // Assigning through the indexer raises a Replace notification on the
                    // collection for each of the two positions.
                    Members[SelId - 1] = Members[SelId];
                    Members[SelId] = e;
                }
            }
        }
        /// <summary>
        /// Mirror of MoveUp. Example: with four members and the marked one at index 2, it swaps
        /// with index 3; at index 3 nothing moves.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveDown()
        {
            var Members_count = Members.Count();
            if (Members_count > 1)
            {
                GetMarkedMember(out int SelId, out Member SelectedMember);
                if (SelId >= 0 && SelId < Members_count - 1)
                {
                    Member e = Members[SelId + 1] as Member;
                    Members[SelId + 1] = Members[SelId];
                    Members[SelId] = e;
                }
            }
        }
        /// <summary>
        /// Removes only the first marked member. When none is marked, the collection is left as it
        /// is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove()
        {
            GetMarkedMember(out int SelId, out Member SelectedMember);
            if (SelectedMember != null)
            {
                Members.Remove(SelectedMember);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Duplicate()
        {
            GetMarkedMember(out int SelId, out Member SelectedMember);
        }
        /// <summary>
        /// Returns the first member with Marked set and its position, or -1 and null when none is
        /// marked. The typed foreach throws if Members holds something other than a Member.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void GetMarkedMember(out int outputSelId, out Member SelectedMember)
        {
            outputSelId = -1;
            SelectedMember = null;
            int currentIndex = -1;
            foreach (Member i in Members)
            {
                currentIndex += 1;

                if (i.Marked)
                {
                    {
                        SelectedMember = i;
                        outputSelId = currentIndex;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a copy of a pattern block, or a new empty block, to Target under a chosen Id. With
        /// a pattern, the Id is the next free one when OverrideId is set and the pattern's own Id
        /// otherwise; the ReceiveId argument is then ignored. Without a pattern, a negative
        /// ReceiveId asks for the next free Id. Nothing is added if Target already has a block with
        /// that Id, or if Target is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddReceiveblock(Receive_block PatternToBeAdded, int ReceiveId, Member Target, bool OverrideId)
        {
            if (Target != null)
            {
                if (PatternToBeAdded != null)
                {
                    ReceiveId = OverrideId ? (Helpers.GetNextFreeId(Target.Receiveblocks)) : (PatternToBeAdded.Id);
                }
                else
                {
                    if (ReceiveId < 0)
                    {
                        ReceiveId = Helpers.GetNextFreeId(Target.Receiveblocks);
                    }
                    PatternToBeAdded = new Receive_block() { Id = ReceiveId };
                }
                if (Helpers.GetElementWithCertainId(Target.Receiveblocks, ReceiveId, out int ReceiveArrayIndex) == null)
                {
                    // The block is built from the pattern through its constructor, so the pattern
                    // object itself is never inserted. Its Id is then set to the chosen one.
                    Receive_block new_Receiveblock = new Receive_block(PatternToBeAdded);
                    new_Receiveblock.Id = ReceiveId;
                    Target.Receiveblocks.Add(new_Receiveblock);
                }

            }
        }
        /// <summary>
        /// Finds the position of the first block whose Id equals ReceiveId and passes that position
        /// to Member.Remove_Receiveblock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveReceiveblock(int ReceiveId, Member Receiver)
        {
            int currentIndex = 0;
            int blockIndex = -1;
            // blockIndex stays -1 when no block matches, and that -1 is passed on.
            foreach (Receive_block rcv in Receiver.Receiveblocks)
            {
                if (rcv.Id == ReceiveId) { blockIndex = currentIndex; break; }
                currentIndex++;
            }
            Receiver.Remove_Receiveblock(blockIndex);
        }
        /// <summary>
        /// Copies each receiver entry of BlocktoCopy into the member with Id IdToCopyTo, under the
        /// block's own Id. It does nothing when the block is null, when no member has that Id, or
        /// when that member already has a block with this Id, so existing blocks are never merged
        /// into.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyReceiveblock(int IdToCopyTo, Receive_block BlocktoCopy)
        {
            if (BlocktoCopy != null)
            {
                Member memb = Helpers.GetElementWithCertainId(Members, IdToCopyTo, out int ReceiveArrayIndex) as Member;
                if (memb != null)
                {
                    if (Helpers.GetElementWithCertainId(memb.Receiveblocks, BlocktoCopy.Id, out int tempId) == null)
                    {
                        foreach (data_RECEIVER rcvdata in BlocktoCopy.Receivers)
                        {
                            data_RECEIVER copy = new data_RECEIVER(rcvdata);
                            // The first copy creates the block through AddReceivedataToReceiver
                            // and later copies find it there. A source block with no receivers
                            // therefore copies as nothing.
                            this.AddReceivedataToReceiver(copy, memb, BlocktoCopy.Id);
                        }
                        memb.InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(7132));
                    }
                }
            }
        }
        /// <summary>
        /// Adds to the member with Id IdToCopyTo every sender entry of MemberToCopy whose address
        /// is not already present there. Each copied entry gets new dataElement instances built
        /// from the source ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopySendblock(int IdToCopyTo, Member MemberToCopy)
        {
            if (MemberToCopy != null)
            {
                Member memb = Helpers.GetElementWithCertainId(Members, IdToCopyTo, out int ReceiveArrayIndex) as Member;
                foreach (data_SENDER senddata in MemberToCopy.Senders)
                {
                    // Addresses are compared by value_asInt. Example: target addresses 10 and 20,
                    // source addresses 20 and 30: only 30 is copied.
                    var address = senddata.Address.value_asInt;
                    bool contained = false;
                    foreach (data_SENDER i in memb.Senders)
                    {
                        if (i.Address.value_asInt == address) { contained = true; break; }
                    }
                    if (!contained)
                    {
                        data_SENDER copy = new data_SENDER();
                        copy.Address = new dataElement(senddata.Address);
                        copy.Datatype = new dataElement(senddata.Datatype);
                        copy.Endianness = new dataElement(senddata.Endianness);
                        copy.FactorOffset = new dataElement(senddata.FactorOffset);
                        copy.Source = new dataElement(senddata.Source);
                        copy.Comment = new dataElement(senddata.Comment);
                        memb.Senders.Add(copy);
                    }
                }
                memb.InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(7112));
            }
        }
        /// <summary>
        /// Stores receivedata under the receiver's block with Id senderId, creating that block
        /// through Add_Receiveblock when it is missing. The object passed in is stored itself, so
        /// both callers here pass a freshly built instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddReceivedataToReceiver(data_RECEIVER receivedata, Member receiver, int senderId)
        {
            if (receiver != null && receivedata != null)
            {
                Receive_block rcv_block = Helpers.GetElementWithCertainId(receiver.Receiveblocks, senderId, out int ReceiveArrayIndex) as Receive_block;
                if (rcv_block != null)
                {
                    rcv_block.Receivers.Add(receivedata);
                }
                else
                {
                    Receive_block new_rcv_block = new Receive_block() { Id = senderId };
                    new_rcv_block.Receivers.Add(receivedata);
                    receiver.Add_Receiveblock(new_rcv_block, -1);
                }
                receiver.InvokePropertyChanged(MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(7132));
            }
        }
        /// <summary>
        /// Turns a sender entry into a receiver entry by rebuilding Address, Datatype, Endianness
        /// and Comment from value and type_shortcut. FactorOffset and Source are not carried over.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddSenddataToReceiver(data_SENDER senddata, Member receiver, int senderId)
        {
            if (receiver != null && senddata != null)
            {
                data_RECEIVER newdata = new data_RECEIVER();
                newdata.Address = new dataElement(senddata.Address.value, senddata.Address.type_shortcut);
                newdata.Datatype = new dataElement(senddata.Datatype.value, senddata.Datatype.type_shortcut);
                newdata.Endianness = new dataElement(senddata.Endianness.value, senddata.Endianness.type_shortcut);
                newdata.Comment = new dataElement(senddata.Comment.value, senddata.Comment.type_shortcut);
                AddReceivedataToReceiver(newdata, receiver, senderId);
            }
        }

        /// <summary>
        /// Leaves exactly one member marked, comparing by reference through the object casts. When
        /// memb is null or not in the list, every member is unmarked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MarkOne(Member memb)
        {
            foreach (Member i in this.Members)
            {
                i.Marked = ((object)i == (object)memb);
            }
        }

        /// <summary>
        /// Same search as GetMarkedMember, but returns only the position, or -1 when no member is
        /// marked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetMarkedPosition()
        {
            int ReturnValue = -1;
            int currentIndex = 0;
            foreach (Member Memb in Members)
            {
                if (Memb.Marked) { ReturnValue = currentIndex; break; }
                currentIndex += 1;
            }
            return ReturnValue;
        }
        /// <summary>
        /// Declared async void, so callers cannot await its completion, and an exception from Ping
        /// is raised on the synchronization context instead of being returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void PingMembers()
        {
            // Pings run one after another, and each member's ping is awaited before the next
            // starts. A copy is walked, so the list may change while a ping waits.
            foreach (Member member in this.Members.ToList())
            {
                await member.Ping();
            }
        }

        /// <summary>
        /// Writes each member's map files into the temp folder and delivers them by the member's
        /// kind: FTP upload, file copy, or web upload for a simulation. A member whose kind or path
        /// check does not fit has both uploaded flags cleared. If any temp file cannot be deleted,
        /// a message box is shown and nothing is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void Transfer()
        {
            string temp_path = MainWindow.User_path_temp;
            var directory = new DirectoryInfo(temp_path);
            foreach (var file in directory.GetFiles())
            {
                try
                {
                    file.Delete();
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show(
                    MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(21126), 
                    MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(19808), 
                    System.Windows.MessageBoxButton.OK
                    );
                    return;
                }
            }

            // The counter numbers the temp files by member position (1, 2, ...), so members do not
            // overwrite each other's maps in the temp folder.
            int counter = 0;
            // A copy is walked, so the list may change while an upload waits.
            foreach (Member member in this.Members.ToList())
            {
                counter += 1;

                // setup send- and receive-registers in temp-files

                string Sendmap_temp = Path.Combine(
                    temp_path,
                    counter.ToString()
                    + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5210)
                    );
                string Receivemap_temp = Path.Combine(
                    temp_path, 
                    counter.ToString() 
                    + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5190)
                    );
                System.IO.File.WriteAllLines(Sendmap_temp, member.MakeSendmapFile(true));
                System.IO.File.WriteAllLines(Receivemap_temp, member.MakeReceivemapFile(true));

                // transfer

                string Role = Helpers.PathInfo(member.IP_address);

                // Helpers.PathInfo classifies IP_address. FTP and simulation members go ahead only
                // for one looked-up result, and file members only for another.
                if (member.Is_ftp)
                {
                    if (Role == MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4770))
                    {
                        // The send map is uploaded and awaited before the receive map. Each upload
                        // gets the member's address, Port, Login and Password along with a remote
                        // folder, a fixed file name and the local temp file.
                        await member.Upload(true, member.IP_address, member.Port, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(19980), MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5210), Sendmap_temp, member.Login, member.Password);
                        await member.Upload(false, member.IP_address, member.Port, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(19980), MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5190), Receivemap_temp, member.Login, member.Password);
                    }
                    else
                    {
                        member.SendUploaded = false;
                        member.ReceiveUploaded = false;
                    }
                }
                else if (member.Is_file)
                {
                    if (Role == MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4778))
                    {
                        try
                        {
                            // Both maps are copied under fixed names into the folder held in
                            // IP_address, overwriting earlier copies. SendUploaded is set between
                            // the two copies, but the catch clears both flags, so a failure in
                            // either copy reports neither map as uploaded.
                            string file_dest = Path.Combine(member.IP_address, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5210));
                            System.IO.File.Copy(Sendmap_temp, file_dest, true);
                            member.SendUploaded = true;

                            file_dest = Path.Combine(member.IP_address, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5190));
                            System.IO.File.Copy(Receivemap_temp, file_dest, true);
                            member.ReceiveUploaded = true;
                        }
                        catch (Exception)
                        {
                            member.SendUploaded = false;
                            member.ReceiveUploaded = false;
                        }
                    }
                    else
                    {
                        member.SendUploaded = false;
                        member.ReceiveUploaded = false;
                    }
                }
                else if (member.Is_simu)
                {
                    if (Role == MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(4770))
                    {
                        // The web upload sends files under the fixed names, so the numbered temp
                        // files are first copied to those names in the temp folder. Each
                        // simulation member overwrites the previous member's copies there.
                        string Simu_file_send = Path.Combine(temp_path, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5210));
                        string Simu_file_receive = Path.Combine(temp_path, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5190));

                        System.IO.File.Copy(Sendmap_temp, Simu_file_send, true);
                        System.IO.File.Copy(Receivemap_temp, Simu_file_receive, true);

                        await member.Upload_Web(true, member.IP_address, Simu_file_send);
                        await member.Upload_Web(false, member.IP_address, Simu_file_receive);
                    }
                    else
                    {
                        member.SendUploaded = false;
                        member.ReceiveUploaded = false;
                    }
                }
                else
                {
                    member.SendUploaded = false;
                    member.ReceiveUploaded = false;
                }
            }
        }

        /// <summary>
        /// For each member, writes map files into temppath, which is emptied first. It then copies
        /// them into a member folder under targetpath, named from MAP_subfolder, Name, Handoff and
        /// Id joined by a looked-up separator, and calls SCPmaker.make with the temp files. Unlike
        /// Transfer, a temp file that cannot be deleted throws out of this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateMapSCPs(string targetpath, string applicationpath, string temppath, bool DEBUGging, string MAP_subfolder)
        {
            var directory = new DirectoryInfo(temppath);
            foreach (var file in directory.GetFiles())
            {
                file.Delete();
            }

            int counter = 0;
            foreach (Member member in this.Members)
            {
                counter += 1;
                // Example: the third member's temp files are named "3" followed by each fixed map
                // name, so members do not collide in temppath.
                string Sendmap_temp = Path.Combine(temppath, (counter.ToString()) + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5210));
                string Receivemap_temp = Path.Combine(temppath, (counter.ToString()) + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5190));

                System.IO.File.WriteAllLines(Sendmap_temp, member.MakeSendmapFile(true));
                System.IO.File.WriteAllLines(Receivemap_temp, member.MakeReceivemapFile(true));

                // make SCP file
                string member_folder = Path.Combine(targetpath, MAP_subfolder + member.Name + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9924) + member.Handoff + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9924) + member.Id);
                Directory.CreateDirectory(member_folder);

                // A file with the same name left in the member folder by an earlier run is
                // overwritten.
                File.Copy(Sendmap_temp, Path.Combine(member_folder, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5210)), true);
                File.Copy(Receivemap_temp, Path.Combine(member_folder, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5190)), true);

                // The output path given to SCPmaker is built directly under targetpath from the
                // same name parts as the member folder, without MAP_subfolder, plus a looked-up
                // suffix.
                SCPmaker.make(Sendmap_temp, Receivemap_temp, MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5210), MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(5190), member.Name, Path.Combine(targetpath, member.Name + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9924) + member.Handoff + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9924) + member.Id + MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(9930)), DEBUGging, applicationpath, temppath);
            }
        }

        /// <summary>
        /// Passes the target file name straight to Docmaker.Make.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateDocu(string targetfilename)
        {
            Docmaker.Make(targetfilename);
        }


        /// <summary>
        /// Renumbers members 1, 2, 3 and so on by list position, and moves each receive block's Id
        /// along with the member whose old Id it held. The block map is taken before any change,
        /// keyed by the old Ids. Example: members with Ids 2 and 1 become 1 and 2; blocks that had
        /// 2 get 1 and blocks that had 1 get 2, where a live search by Id would rename the same
        /// blocks twice. Blocks whose Id matches no member keep it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AutoIdMembers()
        {
            var receiveblocksPerOriginalId = GetReceiveblocksPerId();
            for (int i = 0; i < Members.Count; i++)
            {
                var elem = Members[i] as Member;
                var oldId = elem.Id;
                var newId = i + 1;
                ChangeReceiveblocksId(oldId, newId, receiveblocksPerOriginalId);
                elem.Id = newId;
            }
        }
        /// <summary>
        /// Groups every receive block of every member by its current Id. One list may hold blocks
        /// from several members.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<int, List<Receive_block>> GetReceiveblocksPerId()
        {
            var receiveblocksPerOriginalId = new Dictionary<int, List<Receive_block>>() { };
            foreach (Member member in Members)
            {
                foreach (var item in member.Receiveblocks)
                {
                    var rcvBlock = item as Receive_block;
                    if (!receiveblocksPerOriginalId.ContainsKey(rcvBlock.Id)) { receiveblocksPerOriginalId[rcvBlock.Id] = new List<Receive_block>(); }
                    receiveblocksPerOriginalId[rcvBlock.Id].Add(rcvBlock);
                }
            }
            return receiveblocksPerOriginalId;
        }
        /// <summary>
        /// Sets new_Id on each block listed under old_Id in the given map; a missing key does
        /// nothing. The map itself is not updated, so it keeps describing the Ids as they were when
        /// it was built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChangeReceiveblocksId(int old_Id, int new_Id, Dictionary<int, List<Receive_block>> ReceiveblocksPerOriginalId)
        {
            if (ReceiveblocksPerOriginalId.ContainsKey(old_Id))
            {
                foreach (Receive_block i in ReceiveblocksPerOriginalId[old_Id])
                {
                    i.Id = new_Id;
                }
            }
        }
    }
}
