using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Messages
{
    /// <summary>
    /// Sent when settings of type <typeparamref name="T"/> were saved; <see cref="ValueChangedMessage{T}.Value"/> holds them.
    /// </summary>
    public class SettingChangedMessage<T> : ValueChangedMessage<T>
    {
        public SettingChangedMessage(T value)
            : base(value)
        {
        }
    }
}
