/*
 * Keeps loaded packages keyed by handoff number in two stores that hold the same objects: a
 * dictionary for lookup and an observable list whose order the user can change. Add builds a
 * Package from a file, records it in both stores and copies the file into the load folder. MoveUp
 * and MoveDown swap the first marked list entry with its neighbour, then rebind the main window's
 * member list. Remove and RemoveHandoff take an entry out of both stores, and MarkOne decides
 * which entry counts as marked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace InterconnectMapper
{
    public class Packages : INotifyPropertyChanged
    {
        /// <summary>
        /// Every add and remove here updates this dictionary and AllPackages_List together, so the
        /// two stay in step.
        /// </summary>
        public Dictionary<int, Package> AllPackages;

        ObservableCollection<Package> allPackages_List;
        public ObservableCollection<Package> AllPackages_List
        {
            get
            {
                return allPackages_List;
            }
            set
            {
                allPackages_List = value;
            }
        }

        /// <summary>
        /// The cast runs on every read and throws InvalidCastException if the application's main
        /// window is not a MainWindow.
        /// </summary>
        MainWindow Mymainwindow => (MainWindow)Application.Current.MainWindow;

        public Packages()
        {
            AllPackages = new Dictionary<int, Package>();
            AllPackages_List = new ObservableCollection<Package>();
        }

        /// <summary>
        /// Gives true and the stored package when the handoff is a key; otherwise gives false with
        /// package set to null.
        /// </summary>
        public bool Available(int Handoff, out Package package)
        {
            package = null;
            bool found = false;
            if (AllPackages != null)
            {
                if (AllPackages.ContainsKey(Handoff))
                {
                    package = AllPackages[Handoff];
                    found = true;
                }
            }
            return found;
        }

        public void Add(int handoff, string Devicename, string packagefilename)
        {
            // A handoff that is already present makes the call do nothing, even if the file name
            // differs.
            if (!AllPackages.ContainsKey(handoff))
            {
                Package p = new Package(packagefilename, handoff, Devicename);
                // An invalid package is neither stored nor copied.
                if (!p.isValid)
                {
                    MessageBox.Show(strings.ProblemFileFormat, strings.Problem, MessageBoxButton.OK);
                    return;
                }
                AllPackages[handoff] = p;
                AllPackages_List.Add(p);

                string filename = Path.GetFileName(packagefilename);
                string newfile = Path.Combine(MainWindow.User_path_load, filename);
                // A file of the same name already in the load folder is kept, not overwritten.
                if (!File.Exists(newfile))
                {
                    File.Copy(packagefilename, newfile); 
                }
            }
        }
        public void MoveUp()
        {
            int count = AllPackages_List.Count();
            if (count > 1)
            {
                int index = -1;
                for (int i = 0; i < count; i++)
                {
                    if (AllPackages_List[i].Marked)
                    {
                        index = i;
                        break;
                    }
                }
                // Index 0 (already first) or -1 (nothing marked) leaves the list as it is; a
                // marked entry at index 2 trades places with index 1.
                if (index > 0)
                {
                    Package temp = AllPackages_List[index - 1];
                    AllPackages_List[index - 1] = AllPackages_List[index];
                    AllPackages_List[index] = temp;

                    // Setting DataContext to null and back makes WPF re-evaluate the list's
                    // bindings after the swap.
                    Mymainwindow.Memberslist.DataContext = null;
                    Mymainwindow.Memberslist.DataContext = Mymainwindow;
                }
            }
        }
        public void MoveDown()
        {
            int count = AllPackages_List.Count();
            if (count > 1)
            {
                int index = -1;
                for (int i = 0; i < count;i++)
                {
                    if (AllPackages_List[i].Marked)
                    {
                        index = i;
                        break;
                    }
                }
                // With count 3, a marked entry at index 2 is already last and does not move; -1
                // means nothing is marked.
                if (index >=0 && index < count -1)
                {
                    Package temp = AllPackages_List[index + 1];
                    AllPackages_List[index + 1] = AllPackages_List[index];
                    AllPackages_List[index] = temp;

                    Mymainwindow.Memberslist.DataContext = null;
                    Mymainwindow.Memberslist.DataContext = Mymainwindow;
                }
            }
        }

        public void Remove()
        {
            // Remove the marked package (delete)
            int key = -1;
            Package todelete = null;
            // The search runs over the dictionary, so with several marked packages the one chosen
            // follows dictionary order, not the on-screen order.
            foreach (KeyValuePair<int, Package> item in AllPackages)
            {
                if (item.Value.Marked)
                {
                    key = item.Key;
                    todelete = item.Value;
                    break;
                }
            }
            // Only a positive handoff key is removed; a marked package stored under zero or below
            // stays in both stores.
            if (key > 0)
            {
                AllPackages.Remove(key);
                AllPackages_List.Remove(todelete);
            }
        }

        public void RemoveHandoff(int Handoff)
        { 
            // Remove the given handoff package (delete)
            int key = -1;
            Package todelete = null;
            // Finds the same entry a direct key lookup would, and keeps the same positive-key
            // rule.
            foreach (KeyValuePair<int, Package> item in AllPackages)
            {
                if (item.Key == Handoff)
                {
                    key = item.Key;
                    todelete = item.Value;
                    break;
                }
            }
            if (key > 0)
            {
                AllPackages.Remove(key);
                AllPackages_List.Remove(todelete);
            }
        }

        public void MarkOne(Package pack)
        { 
            // Mark to "pack" and unmark all else in list
            foreach (Package package in AllPackages_List)
            {
                package.Marked = (object)package == (object)pack;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}
