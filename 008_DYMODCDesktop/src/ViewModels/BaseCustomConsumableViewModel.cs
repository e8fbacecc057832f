/*
 * Decides whether a consumable that has no label info but does have a SKU should be treated as a
 * custom consumable, and prompts the user on the main thread. CheckCustomConsumable returns true
 * for any such consumable. It shows a dialog only when the service reports that a download is
 * needed and the SKU differs from the last one prompted for. ContinueToShowDialog shows the
 * unknown-label dialog when the SKU is blank and the custom-consumable dialog otherwise.
 */
using System.Collections.Generic;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Misc;
using DYMO.LabelAPI;
using System;
using DYMO.LabelAPI.Interfaces;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.DCDesktop.ViewModels
{
    public class BaseCustomConsumableViewModel : BaseViewModelWithServices
    {
        #region Fields

        /// <summary>
        /// The last SKU that was prompted for. A repeat of the same SKU gives no new dialog:
        /// "A","A" prompts once, while "A","B","A" prompts three times.
        /// </summary>
        private string _previousValidConsumableSkuNumber;

        #endregion
        private IThreadHelper _threadHelper;
        /// <summary>
        /// Resolved from the service locator on first use and then reused.
        /// </summary>
        protected IThreadHelper ThreadHelper => _threadHelper ?? (_threadHelper = ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>());

        protected virtual bool CheckCustomConsumable(ILabelInfo<IPaperInfo> newConsumable, string skuNumber)
        {
            if (newConsumable == null && !string.IsNullOrWhiteSpace(skuNumber))
            {
                if (CustomConsumableService.NeedToDownload(skuNumber) && skuNumber != _previousValidConsumableSkuNumber)
                {
                    _previousValidConsumableSkuNumber = skuNumber;

                    ContinueToShowDialog(skuNumber);                    
                }
                
                // Returns true even when no dialog is shown, because the SKU was already prompted
                // or needs no download.
                return true;
            }

            return false;
        }

        protected virtual void ContinueToShowDialog(string skuNumber) 
        {
            // CheckCustomConsumable calls this only with a non-blank SKU, so this branch is
            // reached only through other calls.
            if (string.IsNullOrWhiteSpace(skuNumber))
            {
                ThreadHelper.InvokeOnMainThread(async () =>
                {
                    await RollStatusDialogHelper.ShowUnknownLabelDialog();
                });
            }
            else
            {
                ThreadHelper.InvokeOnMainThread(async () =>
                {
                    await RollStatusDialogHelper.ShowCustomConsumablesLabelDialog(new List<string> { skuNumber });
                });
            }
        }
    }
}
