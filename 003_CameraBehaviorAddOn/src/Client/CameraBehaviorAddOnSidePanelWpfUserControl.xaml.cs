using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace CameraBehaviorAddOn.Client
{
    /// <summary>
    /// Interaction logic for CameraBehaviorAddOnSidePanelWpfUserControl.xaml
    /// </summary>
    public partial class CameraBehaviorAddOnSidePanelWpfUserControl : SidePanelWpfUserControl
    {
        /// <summary>
        /// ViewModel
        /// </summary>
        private CameraBehaviorAddOnSidePanelWpfUserControlViewModel m_vm;

        /// <summary>
        /// 선택된 대상 Camera
        /// </summary>
        private Item m_selectedCamera;

        /// <summary>
        /// SelectedCameraChanged Receiver
        /// </summary>
        private object m_selectedCameraChangedReceiver;

        /// <summary>
        /// constructor
        /// </summary>
        public CameraBehaviorAddOnSidePanelWpfUserControl()
        {
            // The view model is set as DataContext before InitializeComponent so bindings resolve
            // against it on first load.
            m_vm = new CameraBehaviorAddOnSidePanelWpfUserControlViewModel();
            DataContext = m_vm;
            InitializeComponent();
        }

        /// <summary>
        /// Init
        /// </summary>
        public override void Init()
        {
            m_vm.Init(Application.Current.Dispatcher);
            m_selectedCameraChangedReceiver =
                EnvironmentManager.Instance.RegisterReceiver(SelectedCameraChangedHandler,
                    new MessageIdFilter(MessageId.SmartClient.SelectedCameraChangedIndication));
        }

        /// <summary>
        /// Close
        /// </summary>
        public override void Close()
        {
            m_vm.Close();
            // Unregistering here stops camera-change messages reaching a closed panel.
            EnvironmentManager.Instance.UnRegisterReceiver(m_selectedCameraChangedReceiver);
        }

        /// <summary>
        /// Smart Client에서 Camera가 선택되었을 때 호출되는 Receiver
        /// </summary>
        /// <param name="message"></param>
        /// <param name="destination"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private object SelectedCameraChangedHandler(Message message, FQID destination, FQID source)
        {
            SetSelectedItem(message.RelatedFQID);

            return null;
        }

        /// <summary>
        /// 선택된 Camera Item을 설정하고, SpecialBehavior 리스트를 채운다.
        /// </summary>
        /// <param name="selectedItemId">선택된 Item</param>
        private void SetSelectedItem(FQID selectedItemId)
        {
            // Reset first, so any non-camera selection leaves the panel empty.
            m_selectedCamera = null;
            if (selectedItemId != null)
            {
                var item = Configuration.Instance.GetItem(selectedItemId);
                // Only a single camera item qualifies; folder items of camera kind are rejected.
                if ((item.FQID.Kind == Kind.Camera) && (item.FQID.FolderType == FolderType.No))
                {
                    m_selectedCamera = item;
                }
            }

            if (m_selectedCamera != null)
            {
                // The list is cleared before refilling because SetSpecialBehaviorList only
                // appends.
                m_vm.ClearSpecialBehaviorList();
                m_vm.SetSpecialBehaviorList(m_selectedCamera);
            }
            else
            {
                m_vm.ClearSpecialBehaviorList();
            }

        }
    }
}
