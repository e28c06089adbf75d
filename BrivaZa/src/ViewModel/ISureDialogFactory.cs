/*
 * Declares one method that takes a message and a header and returns a Boolean.
 */
using System;
using System.Windows;

namespace BrivaZa.ViewModel
{
    public interface ISureDialogFactory
    {
        Boolean CreateSureDialog(String msg, String header);
    }
}
