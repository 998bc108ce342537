/*
 * Edits the area filter value. Init hands the value's hitmap dictionary to the area setting
 * control and copies that control's change text into the value's Text, and Close removes that
 * handler.
 */
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI;

using System.Windows;
using System.Windows.Controls;
using CommonLibrary;
using CommonLibrary.AreaSetting;

namespace AISearchWiseDetector.SearchUserControl
{
    /// <summary>
    /// Interaction logic for AreaSearchFilterControl.xaml
    /// </summary>
    public partial class AreaSearchFilterControl : SearchFilterEditControl
    {
        public AreaSearchFilterControl()
        {
            InitializeComponent();

            // Binds the XAML to this control's own members.
            this.DataContext = this;
        }

        public override void Init()
        {
            this.areaSettingControl.HitmapChangedEvent += AreaSettingControl_HitmapChangedEvent;
            AreaHitmapFilterValue value = this.FilterValue as AreaHitmapFilterValue;
            this.areaSettingControl.SetAreaSettingPopup(value.dicHitmap);
        }

        private void AreaSettingControl_HitmapChangedEvent(string str)
        {
            (this.FilterValue as AreaHitmapFilterValue).Text = str;
        }

        public override void Close()
        {
            // This call must pair with Init, so that repeated Init and Close cycles do not stack
            // handlers.
            this.areaSettingControl.HitmapChangedEvent -= AreaSettingControl_HitmapChangedEvent;
        }
    }
}
