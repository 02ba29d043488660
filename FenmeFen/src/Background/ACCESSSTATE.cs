/*
 * Declares a three-state access result whose default value, 0, is UNKOWN.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using FenmeFen.Background;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

namespace FenmeFen.Background
{
    enum ACCESSSTATE
    {
        UNKOWN, GRANTED, DENIED
    }
}
