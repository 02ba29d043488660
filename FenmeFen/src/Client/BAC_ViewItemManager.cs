using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace FenmeFen.Client
{
    /// <summary>
    /// Manager for the camera view item: it persists the user's selected camera as an FQID XML
    /// property and offers no view item control of its own.
    /// </summary>
    public class BAC_ViewItemManager : VideoOS.Platform.Client.ViewItemManager
    {
        public BAC_ViewItemManager() : base("IntelligentTrackViewItemManager")
        {
        }

        /// <summary>
        /// Get the camera that has been selected by the user.
        /// </summary>
        public Item SelectedCamera
        {
            get { return _selectedCamera; }
            set
            {
                _selectedCamera = value;
                // The PropertiesLoaded() method is only for initializing the properties in the
                // system properties storage. From here on, the properties have to be saved on
                // a need to save basis.
                SetProperty("SelectedFQID", _selectedCamera.FQID.ToXmlNode().OuterXml);
                SaveProperties();
            }
        }

        /// <summary>
        /// Initialize the private variables from the properties collection.
        /// </summary>
        public override void PropertiesLoaded()
        {
            // A missing or empty property leaves _selectedCamera null, so callers must handle
            // having no camera.
            string selectedFQIDXml = GetProperty("SelectedFQID");
            if (selectedFQIDXml != null && selectedFQIDXml != "")
            {
                FQID selectedFQID = new FQID(selectedFQIDXml);
                // The lookup uses the current configuration, so a camera removed since the save
                // comes back as whatever GetItem returns for an unknown FQID.
                _selectedCamera = Configuration.Instance.GetItem(selectedFQID);
            }
        }

        /// <summary>
        /// Return null, indicating that there is no ViewItem.
        /// </summary>
        public override ViewItemWpfUserControl GenerateViewItemWpfUserControl()
        {
            return null;
        }

        Item _selectedCamera;
    }
}
