using System;
using System.Windows;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// Wrap the System's functionality to open a file and return an input file stream
    /// </summary>
    public interface IFileDialogFactory
    {
        /// <summary>
        /// Invoke dialog to select a file
        /// </summary>
        /// <param name="filter"></param>
        void CreateNewDialog(String filter);

        /// <summary>
        /// Return chosen file stream for reading/writing
        /// </summary>
        /// <returns></returns>
        System.IO.Stream GetFileStream();

        /// <summary>
        /// Return path of chosen file
        /// </summary>
        /// <returns></returns>
        string GetFilePath();
    }
}
