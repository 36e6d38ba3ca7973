using Microsoft.Win32;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MW = InterconnectMapper.MainWindow;
using System.Runtime.CompilerServices;

namespace InterconnectMapper
{
  public partial class UserControl_input_LM : UserControl_input_base
  {
    public plant Plant
    {
      get
      {
        return MainWindow.Plant;
      }
    }
    public string Entry
    {
      get
      {
        if (Plant.activeReceiveblock_RECEIVER != null)
        {
          dataElement flag = Plant.activeReceiveblock_RECEIVER.Timeoutflag;
          if (flag.type_shortcut == "timeout")
          {
            // Takes what the setter stored after "[LM]" and picks the first combo item starting
            // with it.
            string key = flag.value.Substring(4);
            foreach (var item in theCombo.Items)
            {
              if (item.ToString().StartsWith(key))
              {
                return (item.ToString());
              }
            }
          }
        }
        // "0: ****" is the shown entry when there is no active receive block, the flag is not a
        // timeout, or nothing matches.
        return "0: ****";
      }
      set
      {
        if (Plant.activeReceiveblock_RECEIVER != null)
        {
          // Null, empty or the "0: ****" entry clears the flag to a "new_misc" element instead of
          // a timeout.
          if (value == null || value == "" || value.StartsWith("0: ****"))
          {
            Plant.activeReceiveblock_RECEIVER.Timeoutflag = new dataElement("0: ****", "new_misc");
          }
          else
          {
            // Pads with a space and cuts to seven characters, so "[LM]" plus the first three
            // characters of the entry always gives a fixed width.
            Plant.activeReceiveblock_RECEIVER.Timeoutflag = new dataElement(("[LM]" + value + " ").Substring(0, 7), "timeout");
          }
        }
        // Raised even without an active receive block, so the combo re-reads Entry and falls back
        // to "0: ****".
        InvokePropertyChanged("Entry");
      }
    }
    public UserControl_input_LM()
    {


      InitializeComponent();
      //  set up the userControl's DataContext to be the control itself.
      //  That means that the item control can use a structure of full paths of the "public" properties right off the userConrol.
      this.theNumber.DataContext = this;
    }
    public override string Value_string
    {
      get
      {
        // Same seven-character form the setter of Entry stores, built from the displayed entry.
        string r = ("[LM]" + Entry + " ").Substring(0, 7);


        if (!dataElement.is_valid("timeout", r))
        {
          return "0: ****";
        }
        else
        {
          return r;
        }
      }
      set
      {
        if (dataElement.is_valid("timeout", value))
        {
          string text = value.Substring(4);
          foreach (var item in theCombo.Items)
          {
            if (item.ToString().StartsWith(text))
            {
              Entry = item.ToString();
              break;
            }
          }
        }
      }
    }


  }
}
