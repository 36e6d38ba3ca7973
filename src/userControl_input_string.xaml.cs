using Microsoft.Win32;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MW = InterconnectMapper.MainWindow;
using System.Runtime.CompilerServices;

namespace InterconnectMapper
{
  public partial class UserControl_input_string : UserControl_input_base
  {
    private string entry;
    public UserControl_input_string()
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
        // Text that fails the string check is returned as empty instead of as stored.
        if (!dataElement.is_valid("string", entry))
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
        // Only text that passes the string check is kept; anything else clears the entry to empty.
        if (dataElement.is_valid("string", value))
        {
          entry = value;
        }
        else
        {
          entry = "";
        }
        // The bound box is told, so it shows the cleared entry.
        InvokePropertyChanged("Value_string");
      }
    }


  }
}
