/*
 * Represents one clip art category in the clip art display: a resource key with its localized
 * text, the favorite images it contains and the image picked in it. Picking an image is passed
 * straight on to the parent view model, so Parent has to be set before SelectedImage is assigned.
 */
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using System.Collections.Generic;
using System.Windows;
using DYMO.DCDesktop.Wrappers;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;

using SysIO = System.IO;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Interfaces;
using DYMO.CloudflareAddin;

namespace DYMO.DCDesktop.Wrappers
{
    public class ClipArtCategoryWrapper: BasePropertyNotify
    {
        private ClipArtDisplayViewModel _parent = null;
        private string _actualvalue = null;
        private List<FavoriteClipArtWrapper> _contents = null;
        private FavoriteClipArtWrapper _selectedImage = null;

        public ClipArtDisplayViewModel Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        public string TranslatedValue
        {
            get
            {
                // Looked up on every read from the DesktopLoc resources with ActualValue as the
                // key, so changing ActualValue changes the text without any change notification.
                return ResourceHelper.GetResourceLookup(typeof(DesktopLoc), ActualValue);
            }
        }
        public string ActualValue
        {
            get
            {
                return _actualvalue;
            }
            set
            {
                _actualvalue = value;
            }
        }
        public List<FavoriteClipArtWrapper> Contents
        {
            get
            {
                if(_contents == null)
                {
                    return null;
                }
                else
                {
                    return _contents;
                }

            }
            set
            {
                _contents = value;
                // Only Contents raises PropertyChanged; the Parent, ActualValue and SelectedImage
                // setters do not notify bindings.
                OnPropertyChanged("Contents");
            }
        }
        public FavoriteClipArtWrapper SelectedImage
        {
            get
            {
                return _selectedImage;
            }
            set
            {
                _selectedImage = value;
                // Reads back the value just stored, so the parent receives the same image,
                // including null.
                Parent.SelectedImage = SelectedImage;
            }
        }

        public override string ToString()
        {
            // Lets controls that display the object directly show the translated name.
            return TranslatedValue;
        }
    }
}
