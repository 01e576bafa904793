/*
 * Groups small parameter and result objects passed between screens: task navigation, code
 * scanning, and the input and result of a contact selection.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using Prism.Mvvm;
using System.Collections.Generic;
using ZXing;

namespace ALTEVO.CALLAREL.Client.Models
{
    /// <summary>
    /// Derives from BindableBase but uses auto-properties, so assigning them raises no change
    /// events.
    /// </summary>
    public class MyTaskNavigationParams : BindableBase
    {
        public IMyTask MyTask { get; set; }
        public IMyTask ManagerTask { get; set; }
        public System.Type TabToFocusOn { get; set; }
    }

    /// <summary>
    /// Parameteters for code scanning
    /// </summary>
    public class CodeScanParams
    {
        public string Code { get; set; }
        public CodeScanActionType CodeScanActionType { get; set; }
        /// <summary>
        /// A list of ZXing BarcodeFormat values; nothing here gives it a default, so it starts
        /// null.
        /// </summary>
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }

    public class ContactSelectionParams
    {
        public string ListHeader { get; set; }
        public List<IContact> Contacts { get; set; }
        public string ContactEntryLabel { get; set; }
        public string ContactEntryPlaceholder { get; set; }
    }

    public class ContactSelectionResult
    {
        public IContact SelectedContact { get; set; }
        public string ContactFullName { get; set; }
    }
}
