/*
 * Holds the behavior groups shown for the selected camera and sends the camera request when a
 * button is pressed. Init stores the dispatcher and subscribes to the repository's device-change
 * event, and Close undoes both. SetSpecialBehaviorList looks the camera up in a cached dictionary,
 * turns its behaviors into SpecialBehavior objects and pairs on/off counterparts into
 * CategorizedSpecialBehaviors, which the view binds to. RequestBehaviorCommand takes an
 * ActionKindViewModel and routes its SpecialBehavior to a SpecialBehaviorEx request chosen by
 * category type.
 */
using CameraBehaviorAddOn.Helper;
using CameraBehaviorAddOn.Models;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Threading;
using VideoOS.Platform;

namespace CameraBehaviorAddOn.Client
{
    public class CameraBehaviorAddOnSidePanelWpfUserControlViewModel : INotifyPropertyChanged
    {
        RelayCommand<object> m_requestBehaviorCommand;
        public RelayCommand<object> RequestBehaviorCommand
        {
            get
            {
                return m_requestBehaviorCommand ?? (m_requestBehaviorCommand = new RelayCommand<object>(RequestBehaviorExecute, false));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        readonly CameraBehaviorRepository m_cameraBehaviorRepository = CameraBehaviorRepoService.GetInstance();
        /// <summary>
        /// Keyed by camera ObjectId. It is filled from the repository on first use and replaced
        /// each time ManagedDeviceChanged fires.
        /// </summary>
        private Dictionary<System.Guid, DeviceBehaviorInfo> m_behaviorCache;

        private Dispatcher m_dispatcher;

        private async void RequestBehaviorExecute(object param)
        {
            // The request is chosen only from the SpecialBehavior's category and BehaviorKind; the
            // button's ActionKind plays no part here.
            var specialBehavior = (param as ActionKindViewModel).SpecialBehavior;
            if (specialBehavior == null) return;

            // Type checks run in this order on the category's runtime type. A category of none of
            // these four types sends nothing.
            if (specialBehavior.BehaviorCategory is PTZSupportGroup)
            {
                await SpecialBehaviorEx.RequestPtzControlCgi(specialBehavior);
            }
            else if (specialBehavior.BehaviorCategory is ImageGroup)
            {
                await SpecialBehaviorEx.RequestImageCgi(specialBehavior);
            }
            else if (specialBehavior.BehaviorCategory is EventSourceGroup)
            {
                await SpecialBehaviorEx.RequestEventSourceCgi(specialBehavior);
            }
            else if (specialBehavior.BehaviorCategory is MediaGroup)
            {
                await SpecialBehaviorEx.RequestMediaCgi(specialBehavior);
            }
        }
        public void Init(Dispatcher dispatcher)
        {
            m_dispatcher = dispatcher;
            // The dispatcher is stored before subscribing because the handler queues its work on
            // it.
            m_cameraBehaviorRepository.ManagedDeviceChanged += ManagedDeviceChanged;
        }

        public void Close()
        {
            // The handler is removed before the dispatcher is dropped, since the handler
            // dereferences the dispatcher.
            m_cameraBehaviorRepository.ManagedDeviceChanged -= ManagedDeviceChanged;
            m_dispatcher = null;
        }

        public ObservableCollection<CategorizedSpecialBehavior> CategorizedSpecialBehaviors { get; set; } = new ObservableCollection<CategorizedSpecialBehavior>();

        /// <summary>
        /// 파라미터로 주어진 Item에 대하여 Behavior 리스트 정리
        /// </summary>
        /// <param name="item"></param>
        public void SetSpecialBehaviorList(Item item)
        {
            if (m_behaviorCache == null)
            {
                m_behaviorCache = m_cameraBehaviorRepository.CameraBehaviorInfo;
            }

            // A camera with no entry leaves the collection unchanged. Groups are appended, so
            // callers clear the collection first, as SetSelectedItem does.
            if (!m_behaviorCache.ContainsKey(item.FQID.ObjectId)) return;

            var list = SpecialBehaviorEx.CreateList(m_behaviorCache[item.FQID.ObjectId]);

            var pool = new List<SpecialBehavior>(list);
            var boundList = new List<SpecialBehavior>(list.Count);

            // Each behavior is paired with at most one counterpart. Example: [HeaterOn, WiperOn,
            // HeaterOff] gives HeaterOn+HeaterOff as one two-button group and WiperOn as a
            // Run-only group; HeaterOff is then skipped because it is already in boundList.
            foreach (var specialBehavior in list)
            {
                if (boundList.Contains(specialBehavior)) { continue; }

                // The current item is removed from the pool first, so FindNeighbor cannot match it
                // with itself.
                pool.Remove(specialBehavior);
                var neighbor = SpecialBehaviorEx.FindNeighbor(pool, specialBehavior);
                var newBehavior = CategorizedSpecialBehaviorEx.CreateNew(neighbor, specialBehavior);
                CategorizedSpecialBehaviors.Add(newBehavior);
                if (neighbor != null)
                {
                    pool.Remove(neighbor);
                    boundList.Add(neighbor);
                }
            }
        }

        public void ClearSpecialBehaviorList()
        {
            CategorizedSpecialBehaviors.Clear();
        }

        private void ManagedDeviceChanged(Dictionary<System.Guid, DeviceBehaviorInfo> info)
        {
            // The swap is queued to the dispatcher given to Init instead of being done on the
            // raising thread. Groups already on screen are not rebuilt; the new data is used on
            // the next SetSpecialBehaviorList call.
            m_dispatcher.BeginInvoke(new System.Action(() => { m_behaviorCache = info; }));
        }
    }
}
