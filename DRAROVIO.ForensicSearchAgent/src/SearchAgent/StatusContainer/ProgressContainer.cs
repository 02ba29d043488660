using System;
using System.ComponentModel;

namespace DRAROVIO.ForensicSearchAgent.SearchAgent.StatusContainer
{
    /// <summary>
    /// One row of the status popup: the camera, the worker to cancel and its progress in percent.
    /// </summary>
    public class ProgressContainer : INotifyPropertyChanged
    {
        private double progress;

        public ProgressContainer(string cameraName)
        {
            CameraName = cameraName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string CameraName { get; }

        /// <summary>
        /// The transaction id of the camera's search worker; Guid.Empty until the worker reports.
        /// </summary>
        public Guid WrapperGuid { get; set; }

        /// <summary>
        /// 0 to 100, as the popup's progress bar expects.
        /// </summary>
        public double Progress
        {
            get => progress;
            set
            {
                progress = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress)));
            }
        }
    }
}
