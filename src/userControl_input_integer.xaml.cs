using Microsoft.Win32;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MW = InterconnectMapper.MainWindow;
using System.Runtime.CompilerServices;

namespace InterconnectMapper
{
  public partial class UserControl_input_integer : UserControl_input_base
  {
    private string entry;
    public UserControl_input_integer()
    {
      entry = "";

      InitializeComponent();
      //  set up the userControl's DataContext to be the control itself.
      //  That means that the item control can use a structure of full paths of the "public" properties right off the userConrol.
      this.theNumber.DataContext = this;
    }
    public override string Value_string
    {
      get
      {


        // Entry is checked on every read, so an invalid value is handed out as an empty string
        // rather than as typed.
        if (!dataElement.is_valid("timer_10_to_value", entry))
        {
          return "";
        }
        else
        {
          return entry;
        }
      }
      set
      {

        // Invalid input is stored as empty, not kept, so a bad entry is lost.
        entry = dataElement.is_valid("timer_10_to_value", value) ? value : "";
        // The bound box is told, so it shows the reset.
        InvokePropertyChanged("Value_string");
      }
    }

  }
}
