/*
 * Two plain holder classes carry what a drag operation needs: one pairs a dragged Member with a
 * source tag and a target id, the other pairs a dragged data_SENDER with a source tag.
 */
using System;

namespace InterconnectMapper
{
    public class DragdataMemberToMember
    {
        public DragdataMemberToMember()
        {  }
        private Member _dragged_member;
        public Member dragged_member
        {
            get { return _dragged_member; }
            set { _dragged_member = value; }
        }
        /// <summary>
        /// The setter accepts any string, so nothing limits it to the listed values.
        /// </summary>
        private String _source;//[__NetReceiver__|__NetSender__|ReceiveBlock]
        public string source
        {
            get { return _source; }
            set { _source = value; }
        }
        /// <summary>
        /// Stays 0 until set.
        /// </summary>
        private int _target_id; //[ID]
        public int target_id
        {
            get { return _target_id; }
            set { _target_id = value; }
        }


    }
    public class Dragdata_SenderToReceiver
    {
        public Dragdata_SenderToReceiver()
        { }
        /// <summary>
        /// Stays null until set.
        /// </summary>
        private data_SENDER _dragged_sender;
        public data_SENDER dragged_sender
        {
            get { return _dragged_sender; }
            set { _dragged_sender = value; }
        }
        private String _source;//[SenderBox|GridButton]
        public string source
        {
            get { return _source; }
            set { _source = value; }
        }
    }
}
