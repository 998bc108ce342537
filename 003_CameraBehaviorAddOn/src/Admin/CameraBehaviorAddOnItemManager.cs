using CameraBehaviorAddOn.Helper;
using CameraBehaviorAddOn.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;

namespace CameraBehaviorAddOn.Admin
{
    /// <summary>
    /// All information about the plug-in (<see cref="ItemManager" />, <see cref="UserControl" />...)
    /// - is in the CameraBehaviorAddOnDefinition class
    /// All code in this class is showing one of many ways to implement an ItemManager. None is
    /// mandatory to use in your implementation, but do implement each method if using this class as
    /// it is shown here.
    /// </summary>
    public class CameraBehaviorAddOnItemManager : ItemManager
    {
        /// <summary>
        /// Set only while a detail control is alive; every use is null-checked because the
        /// Management Client can call the save and name members after ReleaseUserControl.
        /// </summary>
        private CameraBehaviorAddOnUserControl _userControl;
        /// <summary>
        /// Kind passed in by the Management Client; it narrows every configuration lookup in
        /// GetItems and GetItem.
        /// </summary>
        private Guid _kind;

        /// <summary>
        /// Constructor used by Milestone
        /// </summary>
        /// <param name="kind">Item Kind</param>
        public CameraBehaviorAddOnItemManager(Guid kind)
            : base()
        {
            _kind = kind;
        }

        /// <summary>
        /// Called by Management Client at creation time - after constructor. 
        /// Set up subscriptions and read from environment and configuration. Remember to release resources that need to be released in the Close method.
        /// </summary>
        public override void Init() // mandatory
        {
        }

        /// <summary>
        /// Called by Management Client at closing.
        /// Make sure you release all resources
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Called by Management Client to create the user control in which details should be displayed
        /// </summary>
        /// <returns>UserControl for details</returns>
        public override UserControl GenerateDetailUserControl()
        {
            // A new control is built on each call, so the handler is attached to that new instance
            // and detached again in ReleaseUserControl.
            _userControl = new CameraBehaviorAddOnUserControl();
            _userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            return _userControl;
        }

        /// <summary>
        /// Called by Management Client when the user control should be released (closed and not shown any more)
        /// </summary>
        public override void ReleaseUserControl()
        {
            //No further changes can be done to user control after this
            if (_userControl != null)
            {
                // Unsubscribe before dropping the reference so the released control cannot raise
                // change notifications into this manager.
                _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                _userControl = null;
            }
        }

        /// <summary>
        /// Clears all values in the user control
        /// Normally this method only needs to call ClearContent(), see related info in MIP SDK documentation for ItemManager.ClearUserControl method
        /// </summary>
        public override void ClearUserControl()
        {
            // Clearing CurrentItem makes ValidateAndSaveUserControl skip saving until an item is
            // filled again.
            CurrentItem = null;
            if (_userControl != null)
                _userControl.ClearContent();
        }

        /// <summary>
        /// Called by Management Client when details in the user control should be filled up with attribute values for the current item
        /// </summary>
        /// <param name="item">Item to use for getting attribute values</param>
        public override void FillUserControl(Item item)
        {
            // The item passed in is the one selected, so it is shown and later saved.
            CurrentItem = item;

            if (_userControl != null)
                _userControl.FillContent(item);
        }

        /// <summary>
        /// Called by Management Client if there is a need to generate a special added usercontrol, used to override the normal AddUserControl creation (use the return value from GenerateAddUserControl())
        /// Note that this user control must inherit the System.Windows.Forms.UserControl
        /// </summary>
        /// <param name="parentItem">Parent item of the item being added</param>
        /// <param name="suggestedFQID">
        /// FQID of the item being added. The physical item will not exist until ValidateAndSaveAddUserControl() has been called
        /// (except for multiple device add)
        /// </param>
        /// <returns>UserControl to be used for adding initial configuration of the item</returns>
        public override UserControl GenerateAddUserControl(Item parentItem, FQID suggestedFQID)
        {
            // The add control only collects a name, which the three-argument CreateItem reads
            // back.
            return new CameraBehaviorAddOnAddUserControl();
        }

        /// <summary>
        /// Called by Management Client when the validity of the AddUserControl should be checked (specified by the ValidateAddUserControl())
        /// </summary>
        /// <param name="addUserControl">Add user control to be validated, returned by GenerateAddUserControl()</param>
        /// <returns>Valid</returns>
        public override bool ValidateAddUserControl(UserControl addUserControl)
        {
            //Return true, so no need for any validation
            return true;
        }

        /// <summary>
        /// Called by Management Client to get the name of the item
        /// This method needs to be implemented if the plug-in item has a name (CannotHaveName set to false in ItemDefinition).
        /// </summary>
        /// <returns>Name of the item</returns>
        public override string GetItemName()
        {
            // With no live control the name is reported as empty.
            if (_userControl != null)
                return _userControl.DisplayName;
            // Note that _userControl can be null, so do not use the control to read name property in the other calls
            return "";
        }

        /// <summary>
        /// Called by Management Client to set the name of the item
        /// This method needs to be implemented if the plug-in item has a name (CannotHaveName set to false in ItemDefinition).
        /// </summary>
        /// <param name="name">Name</param>
        public override void SetItemName(string name)
        {
            // With no live control the new name is not kept anywhere.
            if (_userControl != null)
                _userControl.DisplayName = name; // Note that _userControl can be null, so do not use the control to read name property in the other calls
        }

        /// <summary>
        /// Called by Management Client to validate and save changes Return false if the client should abort the save operation (and not continue with any other item manager)
        /// </summary>
        /// <returns>True if changes are valid and ok</returns>
        public override bool ValidateAndSaveUserControl() // mandatory
        {
            // Nothing is saved while no item is loaded, but true is still returned so the client
            // continues with other item managers.
            if (CurrentItem != null)
            {
                // Copy the control state (name and chosen cameras) into the item before it is
                // written to configuration.
                if (_userControl != null)
                    _userControl.UpdateItem(CurrentItem);

                // Save the configuration of the item, if only have one Configuration.Instance.SaveItemConfiguration for all the item, the configuration will mixed for multiple items
                // For whole plugin, we only use one item, so we save configuration for this item
                Configuration.Instance.SaveItemConfiguration(CameraBehaviorAddOnDefinition.CameraBehaviorAddOnPluginId, CurrentItem);
            }
            // Validation never rejects a save.
            return true;
        }

        /// <summary>
        /// Called by Management Client to create an item. CreateItem needs to be implemented if the plug-in supports items with data directly
        /// attached and not only an order directing the client to go look for it somewhere specified by the NavigationPath in the item definition.
        /// This method is called when pressing Save after adding (filling in name and user control) an item of kind that has data directly
        /// attached (NavigationPath = "")
        /// </summary>
        /// <param name="parentItem">Parent to item clicked</param>
        /// <param name="suggestedFQID">FQID for item being created</param>
        /// <returns>Item that has been created within the CreateItem method</returns>
        public override Item CreateItem(Item parentItem, FQID suggestedFQID)
        {
            // Placeholder name; the detail control then loads this new item, which has no stored
            // cameras yet.
            CurrentItem = new Item(suggestedFQID, "Enter a name");
            if (_userControl != null)
                _userControl.FillContent(CurrentItem);

            // Saved immediately so that GetItems can return the item before the user presses save
            // again.
            Configuration.Instance.SaveItemConfiguration(CameraBehaviorAddOnDefinition.CameraBehaviorAddOnPluginId, CurrentItem);
            return CurrentItem;

        }

        /// <summary>
        /// Create the item and save it similar to <code>CreateItem(Item parentItem, FQID suggestedFQID)</code> but the user control
        /// returned in <code>GenerateAddUserControl()</code> is used instead of forcing the user to call
        /// <code>ValidateAndSaveAddUserControl</code>. This variant of CreateItem is commonly used if you
        /// have implemented a constructor for the item class that gets the entire configuration from the user control (from the parameter
        /// addUserControl).
        /// </summary>
        /// <param name="parentItem">Parent to item clicked</param>
        /// <param name="suggestedFQID">FQID for item being created</param>
        /// <param name="addUserControl">Control collecting initial data for item being created</param>
        /// <returns>Item that has been created within the CreateItem method</returns>
        public override Item CreateItem(Item parentItem, FQID suggestedFQID, UserControl addUserControl)
        {
            // The cast assumes the control came from GenerateAddUserControl in this class; any
            // other control type throws.
            CurrentItem = new Item(suggestedFQID, ((CameraBehaviorAddOnAddUserControl)addUserControl).ItemName);
            Configuration.Instance.SaveItemConfiguration(CameraBehaviorAddOnDefinition.CameraBehaviorAddOnPluginId, CurrentItem);
            return CurrentItem;
        }

        /// <summary>
        /// Called by Management Client to delete an item
        /// </summary>
        /// <param name="item">Item to be deleted</param>
        public override void DeleteItem(Item item)
        {
            if (item != null)
            {
                // Deletion goes through the same plug-in id used for saving, so only this
                // plug-in's record is removed.
                Configuration.Instance.DeleteItemConfiguration(CameraBehaviorAddOnDefinition.CameraBehaviorAddOnPluginId, item);
            }
        }

        /// <summary>
        /// Called by Management Client to get a list of items. If kind is a type that needs to be fetched from a recording server you must implement this method.
        /// Items are normally kept on recording server (kind = hardware) and accessible through the camera class.
        /// </summary>
        /// <returns>List of items that are kind of the specified kind</returns>
        public override List<Item> GetItems() // mandatory if kind is not something passed down from a recorder
        {
            // A null parent returns items of this kind under the plug-in regardless of parent.
            return Configuration.Instance.GetItemConfigurations(CameraBehaviorAddOnDefinition.CameraBehaviorAddOnPluginId, null, _kind);
        }

        /// <summary>
        /// Called by Management Client to get a list of items with a parent item. If kind is a type that needs to be fetched from a recording server you must implement this method.
        /// Items are normally kept on recording server (kind = hardware) and accessible through the camera class.
        /// </summary>
        /// <param name="parentItem">Parent to filter items on</param>
        /// <returns>List of items that are kind of the specified kind and has the specified parent</returns>
        public override List<Item> GetItems(Item parentItem)
        {
            return Configuration.Instance.GetItemConfigurations(CameraBehaviorAddOnDefinition.CameraBehaviorAddOnPluginId, parentItem, _kind);
        }

        /// <summary>
        /// Called by Management Client to dynamically retrieve an item. If the item needs to be retrieved from a recording server this method needs to be implemented
        /// </summary>
        /// <param name="fqid">FQID for item to retrieve</param>
        /// <returns>Item description</returns>
        public override Item GetItem(FQID fqid)
        {
            // Lookup uses only the object id and the kind; the server part of the FQID is not
            // used.
            return Configuration.Instance.GetItemConfiguration(CameraBehaviorAddOnDefinition.CameraBehaviorAddOnPluginId, _kind, fqid.ObjectId);
        }

        /// <summary>
        /// Called by Management Client to get a list of event groups, within the server, that should be available for filtering in the user interface
        /// </summary>
        /// <param name="culture">CultureInfo for strings to be returned</param>
        /// <returns>Collection of event groups with unique ids</returns>
        public override Collection<EventGroup> GetKnownEventGroups(CultureInfo culture) // mandatory if your plugin consumes or produce unknown events, e.g. plugin producing analytics events
        {
            // No event groups are offered, so the plug-in adds nothing to event filtering.
            return new Collection<EventGroup>();
        }

        /// <summary>
        /// Called by Management Client to get a list of event types, within the server, that should be available for filtering in the user interface
        /// </summary>
        /// <param name="culture">The CultureInfo for strings to be returned</param>
        /// <returns>Collection of event types with unique ids</returns>
        public override Collection<EventType> GetKnownEventTypes(CultureInfo culture) // mandatory if your plugin consumes or produce unknown events, e.g. plugin producing analytics events
        {
            return new Collection<EventType>();
        }

        /// <summary>
        /// Called by Management Client to get the operation state
        /// </summary>
        /// <param name="item">Item for which operational state should be returned</param>
        /// <returns>Operational state</returns>
        public override OperationalState GetOperationalState(Item item)
        {
            // Always reported as Ok; no state is checked.
            return OperationalState.Ok;
        }

        /// <summary>
        /// Called by Management Client to determine whether to enable a context menu
        /// </summary>
        /// <param name="command">Command being evaluated to see if it should be enabled/disabled</param>
        /// <returns>True if command is valid or false if command is invalid</returns>
        public override bool IsContextMenuValid(string command)
        {
            //Return true, all commands are valid commands
            return true;
        }
    }
}
