// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a task a server runs on the site. Its work runs in the
// background (or at once for quick ones); UpdateState reads how far it got.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.Platform.ConfigurationItems
{
    public class ServerTask
    {
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();
        private readonly Task<string> _work;

        /// <param name="work">Does the task's work on the site; returns the error text, or null.</param>
        internal ServerTask(Func<ServerTask, string> work, bool inBackground = true)
        {
            _work = inBackground ? Task.Run(() => work(this)) : Task.FromResult(work(this));
            if (!inBackground)
                UpdateState();
        }

        public string ItemType => "Task";
        public StateEnum State { get; private set; } = StateEnum.Idle;
        public string ErrorText { get; private set; }
        /// <summary>Path of the item the task made.</summary>
        public string Path { get; internal set; }

        public void UpdateState()
        {
            if (!_work.IsCompleted)
            {
                State = StateEnum.InProgress;
                return;
            }
            ErrorText = _work.IsFaulted ? _work.Exception.InnerException.Message : _work.Result;
            State = string.IsNullOrEmpty(ErrorText) ? StateEnum.Success : StateEnum.Error;
        }

        /// <summary>"TaskStop" and "TaskCleanup": the stand-in keeps nothing to stop or clean.</summary>
        public void ExecuteMethod(string methodId)
        {
        }

        public string GetProperty(string key)
        {
            lock (_properties) { return _properties.TryGetValue(key, out var value) ? value : null; }
        }

        internal void SetProperty(string key, string value)
        {
            lock (_properties) { _properties[key] = value; }
        }
    }
}
