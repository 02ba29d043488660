/*
 * Properties panel for the dewarping view item; it reads from and writes back to a
 * BDewarping_ViewItemManager. The constructor fills the list of numbered preset slots, the stored
 * camera names and the current mounting and model selections. ReCreate repeats the preset,
 * mounting and model part once Close has released the manager. The mounting and model combo
 * handlers write the chosen text back to the manager. The camera-list entry opens a multi-select
 * camera picker, whose result is stored in the manager's camera-list slots as Base64 of serialized
 * items. Saving or clearing a preset goes through the embedded name panel _preset, whose close
 * event writes the slot and relabels the list entry.
 */
using System;
 using System.Collections.Generic;
 using System.Linq;
 using System.Text;
 using System.Windows;
 using System.Windows.Controls;

using VideoOS.Platform;
 using VideoOS.Platform.UI;
 using VideoOS.Platform.Client;
 using VideoOS.Platform.Messaging;

namespace WelriZa.Client
{
  /// <summary>
  /// Interaction logic for BDewarping_PropertiesWpfUserControls.xaml
  /// </summary>
  public partial class BDewarping_PropertiesUserControl_WPF : PropertiesWpfUserControl
  {
    #region Private Fields

    /// <summary>
    /// Set by the constructor or ReCreate and cleared by Close. The handlers dereference it, so
    /// they depend on it being set between ReCreate and Close.
    /// </summary>
    private BDewarping_ViewItemManager _viewItemManager;
    /// <summary>
    /// Cameras chosen the last time the picker was used; they preselect the picker when it opens
    /// again. When the list is empty, it is rebuilt from the manager's stored camera-list slots.
    /// </summary>
    private List<VideoOS.Platform.Item> addedCameraList = new List<VideoOS.Platform.Item>();
    private List<VideoOS.Platform.Item> addedCameraList_Updated = new List<VideoOS.Platform.Item>();
    #endregion Private Fields

    #region Public Constructors

    public BDewarping_PropertiesUserControl_WPF(BDewarping_ViewItemManager viewItemManager)
    {
    _viewItemManager = viewItemManager;

      InitializeComponent();

      // Preset slots are numbered from 1, because slot 0 is read in PresetDialogClosed as the
      // current configuration. List index i-1 shows slot i. An empty slot shows as its number and
      // a colon, so empty slot 3 appears as "3:".
      for (uint i = 1; i <= _viewItemManager.NofPresets; i++)
      {
        Preset preset = _viewItemManager.GetPreset((int)i);
        if (preset.Name == BDewarping_ViewItemManager.emptyPresetString)
        {
          _listBoxPresets.Items.Add(i.ToString() + (":"));
        }
        else
          _listBoxPresets.Items.Add(preset.Name);

        preset = null;
      }

      // Empty camera slots are left out. OnSourceSelected uses a combo position directly as the
      // slot number, and that matches only while the filled slots come first with no gaps.
      for (uint i = 1; i <= _viewItemManager.NofCameraList; i++)
      {
        CameraListItemProperties cameraListItemProperties = _viewItemManager.GetCameraListItemProperties((int)i);

        if (cameraListItemProperties.Name != BDewarping_ViewItemManager.emptyPresetString)
          _buttonSelect.Items.Add(cameraListItemProperties.Name);
        cameraListItemProperties = null;
      }

      // Nothing is selected in a freshly filled list, so Save starts disabled. OnPresetChanged
      // enables Save once a slot is picked and a camera is set, and it enables Clear only for a
      // filled slot.
      if (_listBoxPresets.SelectedIndex < 0)
      {
        _btnSave.IsEnabled = false;
      }

      _btnClear.IsEnabled = false;

      EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": PropertyControl", "View Item Manager Mounting: " + viewItemManager.Mounting);

        // Mounting is matched by substring: any text containing Wall gives index 0, Ceiling gives
        // 1, and anything else gives 2. These numbers assume that order of items in the mounting
        // combo box.
        if (_viewItemManager.Mounting.Contains("Wall"))
        {
          EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": PropertyControl", "Set Selected Index: 0");
          _mountingSelect.SelectedIndex = 0;
        }
        else if (_viewItemManager.Mounting.Contains("Ceiling"))
        {
          EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": PropertyControl", "Set Selected Index: 1");
          _mountingSelect.SelectedIndex = 1;
        }
        else
        {
          EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": PropertyControl", "Set Selected Index: 2");
          _mountingSelect.SelectedIndex = 2;
        }

      // Model text is matched the same way: the first two model strings give indices 0 and 1, the
      // third gives 2, and any other text gives 3.
      if (_viewItemManager.Model.Contains("Ixdalin IP panoramic 7000; 360"))
      {
        _cameraSelect.SelectedIndex = 0;
      }
      else if (_viewItemManager.Model.Contains("Ixdalin IP panoramic 7000; 180"))
      {
        _cameraSelect.SelectedIndex = 1;

      }
      else if ( _viewItemManager.Model.Contains("Ixdalin IP panoramic 5000"))
        _cameraSelect.SelectedIndex = 2;
      else
        _cameraSelect.SelectedIndex = 3;
    }

    /// <summary>
    /// Rebuilds the panel only when Close has cleared the previous manager; if a manager is still
    /// attached, the call does nothing. Unlike the constructor, it does not refill the camera combo
    /// box.
    /// </summary>
    internal void ReCreate(BDewarping_ViewItemManager viewItemManager)
    {
      if (_viewItemManager == null)
      {
        _viewItemManager = viewItemManager;
        InitializeComponent();
        // InitializeComponent loads the XAML only once, so the list box that Close let go is found again.
        _listBoxPresets = (ListBox)LogicalTreeHelper.FindLogicalNode((DependencyObject)Content, "_listBoxPresets");

        for (uint i = 1; i <= _viewItemManager.NofPresets; i++)
        {
          Preset preset = _viewItemManager.GetPreset((int)i);
          if (preset.Name == BDewarping_ViewItemManager.emptyPresetString)
          {
            _listBoxPresets.Items.Add(i.ToString() + (":"));
          }
          else
            _listBoxPresets.Items.Add(preset.Name);

          preset = null;
        }

        if (_listBoxPresets.SelectedIndex < 0)
        {
          _btnSave.IsEnabled = false;
        }

        _btnClear.IsEnabled = false;

        EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": PropertyControl Recreate", "View Item Manager Mounting: " + viewItemManager.Mounting);

        if (_viewItemManager.Mounting.Contains("Wall"))
        {
          EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": PropertyControl", "Set Selected Index: 0");
          _mountingSelect.SelectedIndex = 0;
        }
        else if (_viewItemManager.Mounting.Contains("Ceiling"))
        {
          EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": PropertyControl", "Set Selected Index: 1");
          _mountingSelect.SelectedIndex = 1;
        }
        else
        {
          EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": PropertyControl", "Set Selected Index: 2");
          _mountingSelect.SelectedIndex = 2;
        }

        if (_viewItemManager.Model.Contains("Ixdalin IP panoramic 7000; 360"))
        {
          _cameraSelect.SelectedIndex = 0;
        }
        else if (_viewItemManager.Model.Contains("Ixdalin IP panoramic 7000; 180"))
        {
          _cameraSelect.SelectedIndex = 1;

        }
        else if (_viewItemManager.Model.Contains("Ixdalin IP panoramic 5000"))
          _cameraSelect.SelectedIndex = 2;
        else
          _cameraSelect.SelectedIndex = 3;

        EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": PropertyControl", "Set Selected Cam Model Index:" + _cameraSelect.SelectedIndex.ToString());
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Shows or hides the preset label, both buttons and the list together. Hidden keeps their
    /// layout space, while Collapsed, used while the name panel is open, gives that space up.
    /// </summary>
    private void PresetControlsVisibility(Visibility visibility)
    {
      _lblPresets.Visibility = visibility;
      _btnClear.Visibility = visibility;
      _btnSave.Visibility = visibility;
      _listBoxPresets.Visibility = visibility;
    }

    /// <summary>
    /// The preset controls appear only when the manager already has a selected camera, and the
    /// camera combo then shows that camera's name.
    /// </summary>
    public override void Init()
    {
      PresetControlsVisibility(Visibility.Hidden);

      if (_viewItemManager.SelectedCamera != null)
      {
        _buttonSelect.Text = _viewItemManager.SelectedCamera.Name;
        PresetControlsVisibility(Visibility.Visible);
      }
    }

    /// <summary>
    /// After this runs, handlers that use _listBoxPresets or _viewItemManager depend on ReCreate to
    /// restore both.
    /// </summary>
    public override void Close()
    {
      _listBoxPresets.Items.Clear();
      _listBoxPresets = null;
      _viewItemManager = null;
    }
    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Stores the picked entry's text as the model. When the panel is rebuilt, the substring tests
    /// map that text back to an index.
    /// </summary>
    private void OnCameraSelected(object sender, EventArgs e)
    {
      ComboBoxItem cb = _cameraSelect.SelectedItem as ComboBoxItem;

      if (cb == null)
        return;

      if (cb.Content == null)
        return;
      _viewItemManager.Model = cb.Content.ToString();
    }

    private void OnMountingSelected(object sender, EventArgs e)
    {
      ComboBoxItem cb = _mountingSelect.SelectedItem as ComboBoxItem;

      if (cb == null)
        return;

      if (cb.Content == null)
        return;

      // The text is stored as shown, and the Wall/Ceiling substring tests read it back when the
      // panel is rebuilt.
      _viewItemManager.Mounting = cb.Content.ToString();
    }

    /// <summary>
    /// Handles every selection change in the camera combo box. Errors inside the try block are
    /// logged and do not stop the instance-count warning at the end.
    /// </summary>
    private void OnSourceSelected(object sender, EventArgs e)
    {
        // Recommended maximum number of view item instances, used by the warning below.
        int count = 4;

        try
    {
      CameraListItemProperties cameraListItemProperties = null;

      VideoOS.Platform.Item selectedCamera = null;
      ComboBoxItem cb = _buttonSelect.SelectedItem as ComboBoxItem;

      // selectedCamera is still null at this point, so a stored slot is looked up whenever any
      // position is selected, using that position as the slot number.
      if (selectedCamera == null)
      {
        if (_buttonSelect.SelectedIndex >= 0)
        {
        cameraListItemProperties = _viewItemManager.GetCameraListItemProperties(_buttonSelect.SelectedIndex);
        }
      }

      // A stored camera is listed as its name, not as a ComboBoxItem: only the picker entry
      // is one.
      if (cb != null || cameraListItemProperties != null)
      {
        // Position 0 holds the picker entry, which is the only ComboBoxItem in the box; that entry
        // is the one that opens the camera picker.
        if (cb?.Content.ToString() == "Select Camera List")
        {
          ItemPickerWpfWindow window = new ItemPickerWpfWindow();

          window.KindsFilter = new List<Guid>() { Kind.Camera };
          window.SelectionMode = SelectionModeOptions.MultiSelect;

          window.SearchEnabled = true;
          window.SearchPlaceholderText = "Search Ixdalin Panoramic Cameras";

          window.Items = Configuration.Instance.GetItems();

          // Preselection uses the cameras from the last picker run. If there are none, it
          // deserializes the stored slots 1 up to the combo count minus 1, which are the names
          // listed after the picker entry.
          if (addedCameraList.Count != 0)
          {
            window.SelectedItems = addedCameraList;
          }
          else
          {
            if (_buttonSelect.Items.Count > 0)
            {
              for (int i = 1; i < _buttonSelect.Items.Count; i++)
              {
                cameraListItemProperties = _viewItemManager.GetCameraListItemProperties(i);
                if (cameraListItemProperties.ItemString != null)
                {
                  // Reverses the storage format written below: Base64 text is turned into bytes,
                  // the bytes into a UTF-16 string, and that string into an Item.
                  byte[] encodedDataAsBytes = System.Convert.FromBase64String(cameraListItemProperties.ItemString);
                  VideoOS.Platform.Item loadItem = VideoOS.Platform.Item.Deserialize(System.Text.Encoding.Unicode.GetString(encodedDataAsBytes));

                  addedCameraList.Add(loadItem);
                }
              }

              if (addedCameraList.Count != 0)
              {
                window.SelectedItems = addedCameraList;
              }
            }
          }
          bool? result = false;

          List<VideoOS.Platform.Item> selectedItems = null;

          // ShowDialog blocks until the picker closes. Only a result of true changes anything;
          // false or null leaves the stored list and the combo box untouched.
          result = window.ShowDialog();
          if (result == true)
            selectedItems = window.SelectedItems.ToList();

          if (result == true)
          {
            // Before the new choice is stored, every slot from 1 to the old count that holds an
            // item is reset to the empty marker, so cameras dropped in the picker do not remain in
            // the manager.
            for (int i = 1; i <= addedCameraList.Count; i++)
            {
              cameraListItemProperties = _viewItemManager.GetCameraListItemProperties(i);
              if (cameraListItemProperties.ItemString != null)
              {
                cameraListItemProperties.Name = BDewarping_ViewItemManager.emptyPresetString;
                cameraListItemProperties.ItemString = BDewarping_ViewItemManager.emptyPresetString;
                _viewItemManager.SetCameraList(cameraListItemProperties, i);
              }
            }

            if (addedCameraList.Count != 0)
            {
              // Removes entries from the end back to position 1 and keeps the picker entry at
              // position 0. Removing from the end keeps the indices still to be removed valid.
              for (int i = _buttonSelect.Items.Count; i > 1; i--)
              {
                _buttonSelect.Items.RemoveAt(i - 1);

              }
              addedCameraList.Clear();
            }

            // The picker result replaces the list, so the next time the picker opens it preselects
            // exactly these cameras.
            addedCameraList = selectedItems;

            if (addedCameraList.Count != 0)
            {
              int i = 0;
              foreach (VideoOS.Platform.Item combo in addedCameraList)
              {
                // Only the first NofCameraList picks are stored. For example, with 4 slots and 6
                // picked cameras, the last 2 get no slot, although addedCameraList still holds all
                // 6.
                if (_viewItemManager.NofCameraList <= i)
                  break;

                CameraListItemProperties cameraListProperties = _viewItemManager.GetCameraListItemProperties(i + 1);
                cameraListProperties.Name = combo.Name;

                // A name that is already listed is not added again, and SetCameraList is not
                // called for that slot.
                if (!_buttonSelect.Items.Contains(combo.Name))
                {
                  _buttonSelect.Items.Add(combo.Name);

                  // Storage format: the serialized item text is encoded as UTF-16 bytes and then
                  // as Base64, so it fits in a plain string property.
                  byte[] toEncodeAsBytes = System.Text.Encoding.Unicode.GetBytes(combo.Serialize());
                  cameraListProperties.ItemString = System.Convert.ToBase64String(toEncodeAsBytes);
                  cameraListProperties.Name = combo.Name;
                  _viewItemManager.SetCameraList(cameraListProperties, i + 1);

                }
                i++;
              }

              // The first picked camera becomes the selected one. The preset controls are hidden
              // here; Init shows them again when a camera is set.
              PresetControlsVisibility( Visibility.Hidden);
              _viewItemManager.SelectedCamera = selectedItems.First();
              _buttonSelect.Text = _viewItemManager.SelectedCamera.Name;
            }

          }

        }
        else
        {
          if (selectedCamera != null)
          {
            _viewItemManager.SelectedCamera = selectedCamera;
            _buttonSelect.Text = _viewItemManager.SelectedCamera.Name;
          }
          else
          {
            if (cameraListItemProperties.ItemString != null)
            {
              byte[] encodedDataAsBytes = System.Convert.FromBase64String(cameraListItemProperties.ItemString);
              VideoOS.Platform.Item loadItem = VideoOS.Platform.Item.Deserialize(System.Text.Encoding.Unicode.GetString(encodedDataAsBytes));

              _viewItemManager.SelectedCamera = loadItem;
              _buttonSelect.Text = _viewItemManager.SelectedCamera.Name;
            }

          }
        }
      }
    }

    catch (Exception ex)
    {
      EnvironmentManager.Instance.Log(true, BDewarping_Definition.StaticName + ": OnSourceSelected", " Error: " + ex.ToString());
    }

     // Runs after every source change, whichever path was taken. The warning appears when warnings
     // are enabled in the options and more than count instances exist, so with count 4, a fifth
     // instance triggers it.
     if (BDewarping_OptionsDialogPlugin.DisableWarnings == false)
     {
        //get ourself and count 
        if (BDewarping_ViewItemUserControl.InstanceCount() > (UInt32)count)
        {
          var sendData = new SmartClientMessageData();
          sendData.MessageId = new object();
          sendData.Message = "The number of plug-in instances in this view is higher than the recommendation (" + count.ToString() + "). This may lead to performance issues. This message can be turned off in the options dialog for this plug-in.";
          sendData.IsClosable = true;
          sendData.MessageType = SmartClientMessageDataType.Warning;
          // The message data marks this as a closable warning for the Smart Client message
          // command.
          Message message = new VideoOS.Platform.Messaging.Message("SmartClient.SmartClientMessageCommand", sendData);
          EnvironmentManager.Instance.SendMessage(message);
        }
     }
    }

    /// <summary>
    /// Prefills the name panel with the selected entry's text, which for an empty slot is its
    /// number label such as "3:".
    /// </summary>
    private void _btnSave_Click(object sender, EventArgs e)
    {
      string presetName = "";

      if (_listBoxPresets.SelectedIndex > -1)
        presetName = _listBoxPresets.Items[_listBoxPresets.SelectedIndex].ToString();

      // The last argument selects save mode; PresetDialogClosed reads it back through
      // IsSaveDialog.
      openPresetDialog("Save preset name:", presetName, "Cancel", "Save", true);
    }

    private void _btnClear_Click(object sender, EventArgs e)
    {
      string presetName = "";

      if (_listBoxPresets.SelectedIndex > -1)
        presetName = _listBoxPresets.Items[_listBoxPresets.SelectedIndex].ToString();

      openPresetDialog("Please confirm to clear the preset: ", presetName, "Cancel", "Confirm", false);
    }

    private void openPresetDialog(string caption, string presetName, string cancelBtn, string acceptBtn, bool saving)
    {
      _preset.Setup(caption, presetName, cancelBtn, acceptBtn, saving);
      _preset.ClosedEvent += PresetDialogClosed;
      // Collapsed gives the preset controls' space to the name panel while the panel is visible.
      PresetControlsVisibility(Visibility.Collapsed);
      _preset.Visibility = Visibility.Visible;
    }

    private void PresetDialogClosed(bool accepted, string presetName)
    {
      try
      {
        _preset.Visibility = Visibility.Collapsed;
        PresetControlsVisibility(Visibility.Visible);

        if (accepted)
        {
          // Slot 0 holds the current configuration. Saving copies its Config into the selected
          // slot, which is the list index plus 1, so list entry 2 writes slot 3.
          Preset currentPreset = _viewItemManager.GetPreset(0);
          Preset preset = _viewItemManager.GetPreset(_listBoxPresets.SelectedIndex + 1);

          if (_preset.IsSaveDialog)
          {
            preset.Name = _preset.PresetName;
            preset.Config = currentPreset.Config;
            _viewItemManager.SetPreset(preset, _listBoxPresets.SelectedIndex + 1);
            _listBoxPresets.Items[_listBoxPresets.SelectedIndex] = _preset.PresetName;
          }
          else
          {
            // Clearing resets only the name to the empty marker and leaves the slot's Config as it
            // was. The list entry goes back to its number label.
            preset.Name = BDewarping_ViewItemManager.emptyPresetString;
            _viewItemManager.SetPreset(preset, _listBoxPresets.SelectedIndex + 1);
            _listBoxPresets.Items[_listBoxPresets.SelectedIndex] = (_listBoxPresets.SelectedIndex + 1).ToString() + ":";
          }

          currentPreset = null;
          preset = null;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Clear is offered only for a filled slot, and Save for any slot, but both only once a camera
    /// is selected. Deselecting the list leaves the buttons as they were.
    /// </summary>
    private void OnPresetChanged(object sender, EventArgs e)
    {
      if (_listBoxPresets.SelectedIndex > -1 && _viewItemManager.SelectedCamera != null)
      {
        if (_viewItemManager.GetPreset(_listBoxPresets.SelectedIndex + 1).Name == BDewarping_ViewItemManager.emptyPresetString)
        {
          _btnClear.IsEnabled = false;
          _btnSave.IsEnabled = true;
        }
        else
        {
          _btnClear.IsEnabled = true;
          _btnSave.IsEnabled = true;
        }
      }
    }
    #endregion Private Methods
  }
}
