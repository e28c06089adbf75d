using System;
using System.Windows;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// Create user messages of errors, as well as decisions (Yes and No)
    /// </summary>
    public interface IErrorDialogFactory
    {
        /// <summary>
        /// Invoke an error message
        /// </summary>
        /// <param name="err"></param>
        /// <param name="header"></param>
        void CreateNewError(String err, String header);

        /// <summary>
        /// Invoke a decision: OK or Cancel
        /// </summary>
        /// <param name="err"></param>
        /// <param name="header"></param>
        /// <returns></returns>
        Boolean CreateCancelError(String err, String header);
    }
}
