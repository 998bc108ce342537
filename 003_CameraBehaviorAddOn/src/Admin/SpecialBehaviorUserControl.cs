using CameraBehaviorAddOn.Helper;
using CameraBehaviorAddOn.Models;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Platform;

namespace CameraBehaviorAddOn.Admin
{
    public partial class SpecialBehaviorUserControl : UserControl
    {
        /// <summary>
        /// Camera whose behaviour is shown; null while the panel is cleared.
        /// </summary>
        private Item m_selectedItem = null;

        public delegate void AddPluginUseDeviceRequestHandler(SpecialBehaviorDevice device);
        public delegate void RemovePluginUseDeviceRequestHandler(Item item);

        public event AddPluginUseDeviceRequestHandler AddPluginUseDeviceRequest;
        public event RemovePluginUseDeviceRequestHandler RemovePluginUseDeviceRequest;

        public SpecialBehaviorUserControl()
        {
            InitializeComponent();
            ClearContent();

            this.Load += SpecialBehaviorUserControl_Load;
        } 

        /// <summary>
        /// Shows a camera that is not in the stored list: unticked and with no behaviours.
        /// </summary>
        internal  void FillContent(Item item)
        {
            m_selectedItem = item;

            SetEnableSpecialBehaviorContents(true);
            this.checkBoxEnable.Checked = false;
            InitDataGridView();

            // It's important to add handler at last, otherwise it will fire events
            this.checkBoxEnable.CheckedChanged += CheckBoxEnable_CheckedChanged;
        }

        /// <summary>
        /// Shows a stored camera: ticked and listing the behaviours kept for it.
        /// </summary>
        internal void FillContent(SpecialBehaviorDevice device)
        {
            m_selectedItem = device.RelatedDevice;

            SetEnableSpecialBehaviorContents(true);
            this.checkBoxEnable.Checked = true;
            InitDataGridView(device);

            // It's important to add handler at last, otherwise it will fire events
            this.checkBoxEnable.CheckedChanged += CheckBoxEnable_CheckedChanged;
        }

        /// <summary>
        /// The handler is detached first so resetting the checkbox does not raise add or remove
        /// requests.
        /// </summary>
        internal void ClearContent()
        {
            this.checkBoxEnable.CheckedChanged -= CheckBoxEnable_CheckedChanged;

            m_selectedItem = null;
            SetEnableSpecialBehaviorContents(false);
            this.checkBoxEnable.Checked = false;
            InitDataGridView();
        }

        private void SpecialBehaviorUserControl_Load(object sender, EventArgs e)
        {
            // Columns are built at load time, so rows added before Load need these columns to
            // exist already.
            this.dataGridViewAvailableBehavior.ColumnCount = 2;

            this.dataGridViewAvailableBehavior.Columns[0].Name = "Idx";
            this.dataGridViewAvailableBehavior.Columns[0].HeaderText = "";
            this.dataGridViewAvailableBehavior.Columns[0].Width = 25;

            this.dataGridViewAvailableBehavior.Columns[1].Name = "Behavior";
            this.dataGridViewAvailableBehavior.Columns[1].HeaderText = "Behavior";
            this.dataGridViewAvailableBehavior.Columns[1].Width = 200;
        }

        private void InitDataGridView()
        {
            this.dataGridViewAvailableBehavior.Rows.Clear();
        }

        private void InitDataGridView(SpecialBehaviorDevice device)
        {
            this.dataGridViewAvailableBehavior.Rows.Clear();
            FillDataGridView(device.SpecialBehaviorList);
        }

        private void SetEnableSpecialBehaviorContents(bool enable)
        {
            this.checkBoxEnable.Enabled = enable;
            this.dataGridViewAvailableBehavior.Enabled = enable;
        }

        /// <summary>
        /// A null or empty list just leaves the grid empty.
        /// </summary>
        private void FillDataGridView(List<string> availableBehaviorList)
        {
            if (availableBehaviorList == null || availableBehaviorList.Count == 0)
            {
                InitDataGridView();
                return;
            }

            // Rows are numbered from 1, for example three behaviours give 1, 2 and 3.
            int i = 1;

            foreach (string behaviorName in availableBehaviorList)
            {
                // It is weird that Idx don't show in the DataGridview, so just give it.
                this.dataGridViewAvailableBehavior.Rows.Add(new object[] { i++, behaviorName });
            }
        }

        /// <summary>
        /// async void because it is an event handler; the selected item is copied first so a new
        /// selection during the wait does not change which camera is added.
        /// </summary>
        private async void CheckBoxEnable_CheckedChanged(object sender, EventArgs e)
        {
            Item selectedItem = m_selectedItem;

            if (selectedItem == null) 
            {
                return;
            }

            if (checkBoxEnable.Checked)
            {
                // Make sure we don't mess up when the device is new, and the user just quick tick the checkbox and untick it.

                SetEnableSpecialBehaviorContents(false);
                /**
                 * This might cause disconnection, and spend much time.
                 * Disable the related controls, and enable them after the special behavior been checked and set.
                 */
                var device = await SpecialBehaviorDeviceEx.GetSpecialBehaviorDeviceFrom(selectedItem);
                // Controls come back on even when no device was returned, so the user can try
                // again; a panel cleared or showing another camera meanwhile is left as it is.
                bool stillShown = selectedItem == m_selectedItem;
                if (stillShown)
                    SetEnableSpecialBehaviorContents(true);

                // Null means the camera gave no special behaviour, so nothing is added and the
                // checkbox stays ticked.
                if (device != null)
                {
                    AddPluginUseDeviceRequest?.Invoke(device);
                    if (stillShown)
                        InitDataGridView(device);
                }
            }
            else
            {
                // Unticking always requests removal; the parent ignores cameras not in its list.
                RemovePluginUseDeviceRequest?.Invoke(selectedItem);
                InitDataGridView();
            }
        }
    }
}
