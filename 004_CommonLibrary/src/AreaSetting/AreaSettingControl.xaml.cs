using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.Platform;

namespace CommonLibrary.AreaSetting
{
    /// <summary>
    /// A popup where the user picks a camera and marks cells of the 32 x 16 hit map grid. Each
    /// change is written as base64 into the camera-to-hitmap dictionary handed in; a camera with
    /// no cell marked is removed from it.
    /// </summary>
    public partial class AreaSettingControl : UserControl
    {
        public event Action<string> HitmapChangedEvent;

        private Dictionary<Guid, string> m_dicHitmap = new Dictionary<Guid, string>();
        private readonly ToggleButton[,] m_cells = new ToggleButton[16, 32];

        public AreaSettingControl()
        {
            InitializeComponent();

            openButton.Content = CommonLibrary.Language.GetInstance().GetText("IDS_CMS_AREA_SETTING");
            for (int row = 0; row < 16; row++)
            {
                for (int col = 0; col < 32; col++)
                {
                    // Click, not Checked, so showing a stored map does not count as a change.
                    var cell = new ToggleButton();
                    cell.Click += (sender, e) => OnCellsChanged();
                    m_cells[row, col] = cell;
                    cellGrid.Children.Add(cell);
                }
            }
        }

        public void SetAreaSettingPopup(Dictionary<Guid, string> dicHitmap)
        {
            m_dicHitmap = dicHitmap;
            cameraComboBox.ItemsSource = Configuration.Instance.GetItemsByKind(Kind.Camera).SelectMany(server => server.GetChildren()).ToList();
            cameraComboBox.SelectedIndex = 0;
        }

        private void CameraComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var hitmap = new ObjHitmap32x32();
            var camera = cameraComboBox.SelectedItem as Item;
            if (camera != null && m_dicHitmap.ContainsKey(camera.FQID.ObjectId))
                hitmap.SetBase64(m_dicHitmap[camera.FQID.ObjectId]);

            for (int row = 0; row < 16; row++)
                for (int col = 0; col < 32; col++)
                    m_cells[row, col].IsChecked = (hitmap.lstHitmap[row] & (0x80000000u >> col)) != 0;
        }

        private void OnCellsChanged()
        {
            var camera = cameraComboBox.SelectedItem as Item;
            if (camera == null)
                return;

            var hitmap = new ObjHitmap32x32();
            bool marked = false;
            for (int row = 0; row < 16; row++)
            {
                for (int col = 0; col < 32; col++)
                {
                    if (m_cells[row, col].IsChecked == true)
                    {
                        hitmap.SetBoxForClient(col, row, col, row);
                        marked = true;
                    }
                }
            }

            if (marked)
                m_dicHitmap[camera.FQID.ObjectId] = hitmap.GetBase64();
            else
                m_dicHitmap.Remove(camera.FQID.ObjectId);

            HitmapChangedEvent?.Invoke($"{CommonLibrary.Language.GetInstance().GetText("IDS_CMS_AREA_SETTING")}: {m_dicHitmap.Count} {CommonLibrary.Language.GetInstance().GetText("IDS_CMS_CAMERA")}");
        }
    }
}
