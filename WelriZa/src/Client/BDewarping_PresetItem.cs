/*
 * Plain data holders used by the view item manager. Preset pairs a display name with a
 * configuration string, and CameraListItemProperties pairs a camera name with a string form of a
 * camera item. Both start with the manager's empty-preset marker as their name; other code
 * compares names against that marker to tell unused slots from filled ones.
 */
using System.Windows.Controls;

namespace WelriZa.Client
{
    public class Preset
    {
        #region Private Fields

        private string _name = BDewarping_ViewItemManager.emptyPresetString;

        private string _config;
        #endregion Private Fields

        #region Public Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Config
        {
            get { return _config; }
            set { _config = value; }
        }
        #endregion Public Properties
    }

    public class CameraListItemProperties
    {
        #region Private Fields

    private string _name = BDewarping_ViewItemManager.emptyPresetString;
        /// <summary>
        /// Holds a serialized camera Item as Base64 text, in the format the properties control
        /// writes and reads back.
        /// </summary>
        private string _item;

    #endregion Private Fields

    #region Public Properties

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public string ItemString
    {
      get { return _item; }
      set { _item = value; }
    }
    #endregion Public Properties
  }
}
