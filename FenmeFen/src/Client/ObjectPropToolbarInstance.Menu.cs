using System;

namespace FenmeFen.Client
{
    partial class ObjectPropToolbarInstance
    {
        /// <summary>
        /// Turns the object class labels of this tile's camera on or off.
        /// </summary>
        internal void objectALL_Click(object sender, EventArgs e)
        {
            _received.hasObjects = !_received.hasObjects;
        }

        /// <summary>
        /// Turns the object attribute labels of this tile's camera on or off.
        /// </summary>
        internal void objectAttributes_Click(object sender, EventArgs e)
        {
            _received.hasAttributes = !_received.hasAttributes;
        }
    }
}
