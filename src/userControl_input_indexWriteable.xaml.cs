using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MW = InterconnectMapper.MainWindow;
using System.Runtime.CompilerServices;

namespace InterconnectMapper
{
  public partial class UserControl_input_indexWriteable : UserControl_input_base
  {
    private string entry;
    public string Entry
    {
      get
      {
        return entry==null?"":entry;
      }
      set
      {
        if (entry != value)
        {
          entry = value;
          InvokePropertyChanged("Entry");
        }
      }
    }
    /// <summary>
    /// The DataContext is set on the inner panel so the combo binds to Entry on this control.
    /// </summary>
    public UserControl_input_indexWriteable()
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
        // The stored form is "[W]" followed by the text before the first space of the selected
        // item, e.g. item "12 foo" gives "[W]12".
        string r = "[W]";
        if (Entry != null)
        {
          int n = Entry.IndexOf(' ');
          if (n >= 0)
          {
            r += Entry.Remove(n);
          }
        }
        // Anything that fails the index check comes back as an empty string, so callers never get
        // a partial value.
        if (!dataElement.is_valid("index", r))
        {
          return "";
        }
        else
        {
          return r;
        }
      }
      set
      {
        if (dataElement.is_valid("index", value))
        {
          // Drops the "[W]" of the stored form before matching against the combo items; the
          // trailing space in the match keeps "1" from picking item "12 ...".
          string text = value.Substring(3);
          foreach (var item in theCombo.Items)
          {
            if (item.ToString().StartsWith(text + " "))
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
