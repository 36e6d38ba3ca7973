/*
 * Holds the settings of one receive block: an id kept between 1 and 127, a timeout, a boolean
 * timeout flag element, and a list of receivers. Property changes are announced through
 * PropertyChanged so bound views can update. Setting Id goes through two main-window global
 * actions and can be refused. The copy constructor rebuilds every receiver as a new data_RECEIVER,
 * and Write turns the block into text lines, one entry per receiver.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace InterconnectMapper
{
    public class Receive_block : INotifyPropertyChanged
    {
        /********************************/
        /*          variables           */
        /********************************/
        #region variables
        public int _Id;
        private double mTimeout;
        private dataElement mTimeoutflag;

        /// <summary>
        /// Items are typed as object, but the copy constructor and Write cast each one to
        /// data_RECEIVER, so any other item type throws InvalidCastException there.
        /// </summary>
        public ObservableCollection<object> Receivers;
        #endregion
        /********************************/
        /*          Properties          */
        /********************************/
        #region Properties

        public plant Plant
        {
            get { return MainWindow.Plant; }
        }

        private MainWindow TheMainWindow => (MainWindow)Application.Current.MainWindow;


        public int Id
        {
            get { return _Id; }
            set
            {
                // Out-of-range input is clamped, not rejected: 0 becomes 1, 200 becomes 127, and
                // 42 stays 42.
                int clamped;
                if (value < 1) clamped = 1;
                else if (value > 127) clamped = 127;
                else clamped = value;

                // The clamped value is stored only when this first global action returns 0; any
                // other result leaves _Id unchanged.
                if (TheMainWindow.Action_Global((string)MainWindow.res.GetString("W9942"), clamped, 0) == 0)
                {
                    _Id = clamped;
                    TheMainWindow.Action_Global((string)MainWindow.res.GetString("W9984"), null, 0);

                    // After a successful change, this block becomes the plant's active receive
                    // block.
                    Plant.activeReceiveblock_RECEIVER = this;
                }


                // This is raised even when the change was refused, so bound views read Id again
                // and show the kept value instead of the typed one.
                OnPropertyChanged(nameof(Id));
            }
        }

        public double Timeout
        {
            get
            {
                return mTimeout;
            }
            set
            {
                {
                    mTimeout = value;
                    OnPropertyChanged(nameof(Timeout));
                };
            }
        }

        public dataElement Timeoutflag
        {
            get
            {
                return mTimeoutflag;
            }
            set
            {
                {
                    mTimeoutflag = value;
                    OnPropertyChanged(nameof(Timeoutflag));
                };
            }
        }

        #endregion
        /********************************/
        /*         Constructors         */
        /********************************/
        #region Constructors
        public Receive_block()
        {
            _Id = 1;
            mTimeout = 1;
            mTimeoutflag = new dataElement("Timeoutflag", "BOOL");
            Receivers = new ObservableCollection<object>();
        }

        public Receive_block(Receive_block from)
        {
            _Id = 1;
            mTimeout = 1;
            mTimeoutflag = new dataElement("Timeoutflag", "BOOL");
            Receivers = new ObservableCollection<object>();

            // _Id is assigned directly, so copying skips the Id setter: no global actions run and
            // the copy does not become the active block.
            this._Id = from.Id;
            this.Timeout = from.Timeout;
            // The copy gets its own new flag element, filled with the source's type and value,
            // instead of sharing the source's dataElement.
            this.Timeoutflag.type_shortcut = from.Timeoutflag.type_shortcut;
            this.Timeoutflag.value = from.Timeoutflag.value;

            foreach (object o in from.Receivers)
            {
                // Each receiver is rebuilt through data_RECEIVER's copy constructor rather than
                // added as the same object.
                data_RECEIVER copy = new data_RECEIVER((data_RECEIVER)o);

                Receivers.Add(copy);

            }
        }



        #endregion
        /********************************/
        /*           Methodes           */
        /********************************/
        #region Methodes
        public List<string> Write()
        {
            List<string> strings_ = new List<string> { };
            strings_.Add("Id " + this.Id);  // ident
            // Invariant culture keeps a point as the decimal mark, so 1.5 is written as "Timeout
            // 1.5" even under a culture that would write "1,5".
            strings_.Add("Timeout " + this.Timeout.ToString(System.Globalization.CultureInfo.InvariantCulture));
            strings_.Add("Timeoutflag " + this.Timeoutflag.value);
            // The count comes before the receiver entries so a reader knows how many follow; two
            // receivers give "NrReceivedata 2" and then two entries.
            strings_.Add("NrReceivedata " + this.Receivers.Count().ToString());

            foreach (var o in Receivers)
            {
                data_RECEIVER item = (data_RECEIVER)o;

                strings_.Add(item.Write());
            }
            return strings_;
        }

        #endregion

        #region notify
        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string name)
        {
            // With no subscribers, the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
