namespace Ixdalin.Dralevo.RcpPlusCommandBuilder
{
    /// <summary>
    /// Backed by uint because the members from GetTimeZoneString onward (the 0xD0, 0xE2 and 0xFF
    /// groups) are above int.MaxValue, 0x7FFFFFFF, and would not compile as int constants. There is
    /// no Flags attribute, so each member is one whole code and OR-ing two of them yields an
    /// unnamed number. A cast such as (OpCodes)12345u succeeds even though no member has that
    /// value. Enum.IsDefined tells such values apart, and ToString on them prints the decimal
    /// number instead of a name.
    /// </summary>
    public enum OpCodes : uint
    {
        /// <summary>
        /// Zero is default(OpCodes), so an unassigned field, a freshly allocated array element, or
        /// the out value of a failed Enum.TryParse all read as None. No other member has the value
        /// 0, so None never collides with a real code.
        /// </summary>
        None = 0x00000000u,  // 0
        /// <summary>
        /// In most members the 32 bits split into three parts: an upper 16-bit half shared by a Get
        /// entry and the Set entry next to it, a second-lowest byte, and a low byte of 0x30 on Get
        /// names and 0x31 on Set names. Here the upper half is 0x0000, so this member is 48 and the
        /// next is 49. The two names of this pair differ, so matching a Get to its Set has to go by
        /// value, not by name.
        /// </summary>
        GetConfAlternativeRemoteDecoded  = 0x00000030u,  // 0 ===> GetConfAlternativeRemoteDecoded 
        SetConfHdSizeMb  = 0x00000031u,  // 0 ===> SetConfHdSizeMb 
        /// <summary>
        /// The parts of any member come out as ((uint)op &gt;&gt; 16) for the upper half, ((uint)op
        /// &gt;&gt; 8) &amp; 0xFF for the second byte and (uint)op &amp; 0xFF for the low byte. For
        /// this member that gives 0x0000, 0x02 and 0x30, and as a whole number 0x0230 = 560. Its
        /// Set partner is 561.
        /// </summary>
        GetConfAlarmIpPort  = 0x00000230u,  // 0 ===> GetConfAlarmIpPort 
        SetConfAlarmIpPort  = 0x00000231u,  // 0 ===> SetConfAlarmIpPort 
        /// <summary>
        /// The first five Get members all have the upper half 0x0000. They are told apart only by
        /// the second byte, which runs 0x00, 0x02, 0x08, 0x0C and 0x10 and gives 48, 560, 2096,
        /// 3120 and 4144. A lookup that keyed on the upper half alone would merge all five, so any
        /// switch or dictionary over these codes needs the full 32-bit value.
        /// </summary>
        GetConfHdSizeMb  = 0x00000830u,  // 0 ===> GetConfHdSizeMb 
        SetConfBootApplicationMarker  = 0x00000831u,  // 0 ===> SetConfBootApplicationMarker 
        /// <summary>
        /// The second byte 0x0C here gives 0x0C30 = 3120 for the Get and 3121 for the Set. Other
        /// members whose second byte is 0x0C include GetMotionDetectMask, the HdPartition and
        /// timetable entries, GetTime, and most of the Kbd and Certificate entries further down.
        /// </summary>
        GetHdMotionSamples  = 0x00000C30u,  // 0 ===> GetHdMotionSamples 
        SetHdMotionSamples  = 0x00000C31u,  // 0 ===> SetHdMotionSamples 
        /// <summary>
        /// This member already has 0x10 in its second byte. GetNtpServerIpStr sits in a different
        /// upper half, 0x024F, far down the list. A Str-suffixed variant is therefore not reached
        /// by arithmetic on the plain member, and each needs its own value looked up here.
        /// </summary>
        GetNtpServerIp  = 0x00001030u,  // 0 ===> GetNtpServerIp 
        SetNtpServerIp  = 0x00001031u,  // 0 ===> SetNtpServerIp 
        /// <summary>
        /// From here on the upper half climbs (0x0001, 0x0002, 0x0004 ...), and the list is mostly
        /// kept in ascending numeric order. GetIp is 0x00010830 = 65536 + 2096 = 67632, and SetIp
        /// is 67633. On a little-endian host BitConverter.GetBytes((uint)OpCodes.GetIp) yields 30
        /// 08 01 00, low byte first, while the literal is written most significant byte first.
        /// </summary>
        GetIp  = 0x00010830u,  // 0 ===> GetIp 
        SetIp  = 0x00010831u,  // 0 ===> SetIp 
        GetSubnet  = 0x00020830u,  // 0 ===> GetSubnet 
        SetSubnet  = 0x00020831u,  // 0 ===> SetSubnet 
        GetGatewayIp  = 0x00040830u,  // 0 ===> GetGatewayIp 
        SetGatewayIp  = 0x00040831u,  // 0 ===> SetGatewayIp 
        /// <summary>
        /// The upper half 0x0005 gives 5 × 65536 = 327680, plus 0x0830 = 2096, so GetMailserverIp
        /// is 329776 and SetMailserverIp is 329777. Its Str variants live at upper half 0x0080, not
        /// next to it.
        /// </summary>
        GetMailserverIp  = 0x00050830u,  // 0 ===> GetMailserverIp 
        SetMailserverIp  = 0x00050831u,  // 0 ===> SetMailserverIp 
        /// <summary>
        /// The second byte 0x10 with upper half 0x0006 gives 393216 + 4144 = 397360 for the Get.
        /// </summary>
        GetMailreplyto  = 0x00061030u,  // 0 ===> GetMailreplyto 
        SetMailreplyto  = 0x00061031u,  // 0 ===> SetMailreplyto 
        /// <summary>
        /// When the second byte is 0x00, a Get value is simply upper half × 65536 + 48. For
        /// GetAudioG711 that is 12 × 65536 + 48 = 786480, and the Set is 786481. The many On, Off,
        /// Flag and Void members further down share this 0x00 second byte.
        /// </summary>
        GetAudioG711  = 0x000C0030u,  // 0 ===> GetAudioG711 
        SetAudioG711  = 0x000C0031u,  // 0 ===> SetAudioG711 
        /// <summary>
        /// A second byte of 0x14 appears on name-like members here and below: GetCamname,
        /// GetUnitName, GetUnitId, GetAlarmString, GetInputPinName, GetRelaisName, GetMonitorName,
        /// GetHostname and GetTimeZoneString. Split, this member is 0x0019 = 25, 0x14 = 20 and 0x30
        /// = 48. As a number that is 25 × 65536 + 0x1430 (5168) = 1643568.
        /// </summary>
        GetCamname  = 0x00191430u,  // 0 ===> GetCamname 
        SetCamname  = 0x00191431u,  // 0 ===> SetCamname 
        /// <summary>
        /// Six pairs occupy the consecutive upper halves 0x001A through 0x001F, so each Get here is
        /// exactly 65536 above the one before it. GetNameStampOff is 26 × 65536 + 48 = 1703984, and
        /// GetNameStampTop is 1769520. The Val members of the same names sit apart, at 0x0084 and
        /// 0x0085.
        /// </summary>
        GetNameStampOff  = 0x001A0030u,  // 0 ===> GetNameStampOff 
        SetNameStampOff  = 0x001A0031u,  // 0 ===> SetNameStampOff 
        GetNameStampTop  = 0x001B0030u,  // 0 ===> GetNameStampTop 
        SetNameStampTop  = 0x001B0031u,  // 0 ===> SetNameStampTop 
        GetNameStampBot  = 0x001C0030u,  // 0 ===> GetNameStampBot 
        SetNameStampBot  = 0x001C0031u,  // 0 ===> SetNameStampBot 
        GetTimeStampOff  = 0x001D0030u,  // 0 ===> GetTimeStampOff 
        SetTimeStampOff  = 0x001D0031u,  // 0 ===> SetTimeStampOff 
        GetTimeStampTop  = 0x001E0030u,  // 0 ===> GetTimeStampTop 
        SetTimeStampTop  = 0x001E0031u,  // 0 ===> SetTimeStampTop 
        GetTimeStampBot  = 0x001F0030u,  // 0 ===> GetTimeStampBot 
        SetTimeStampBot  = 0x001F0031u,  // 0 ===> SetTimeStampBot 
        /// <summary>
        /// GetUnitName (0x0024) and GetUnitId (0x0025) differ by exactly 65536 and share the 0x14
        /// second byte. They are two separate codes even though their lower 16 bits, 0x1430, are
        /// identical.
        /// </summary>
        GetUnitName  = 0x00241430u,  // 0 ===> GetUnitName 
        SetUnitName  = 0x00241431u,  // 0 ===> SetUnitName 
        GetUnitId  = 0x00251430u,  // 0 ===> GetUnitId 
        SetUnitId  = 0x00251431u,  // 0 ===> SetUnitId 
        /// <summary>
        /// Here the Set is listed before the Get because the list follows numeric order.
        /// SetDateWday is 0x00270031 = 2555953 and GetDateWday is 0x00271030 = 2560048, so the pair
        /// shares the upper half 0x0027 but the Get is 4095 (0x0FFF) higher, not 1 lower. Deriving
        /// one member from the other by adding or subtracting 1 would land on a value with no name.
        /// </summary>
        SetDateWday  = 0x00270031u,  // 0 ===> SetDateWday 
        GetDateWday  = 0x00271030u,  // 0 ===> GetDateWday 
        /// <summary>
        /// Three members share the upper half 0x0028: GetDateDay at 0x0130, SetDateDay at 0x0131
        /// and GetDateDayStr at 0x1030. The same three-way grouping repeats for Month, Year, Sec,
        /// Min and Hrs, so a single upper half can carry more than two members.
        /// </summary>
        GetDateDay  = 0x00280130u,  // 0 ===> GetDateDay 
        SetDateDay  = 0x00280131u,  // 0 ===> SetDateDay 
        GetDateDayStr  = 0x00281030u,  // 0 ===> GetDateDayStr 
        GetDateMonth  = 0x00290130u,  // 0 ===> GetDateMonth 
        SetDateMonth  = 0x00290131u,  // 0 ===> SetDateMonth 
        GetDateMonthStr  = 0x00291030u,  // 0 ===> GetDateMonthStr 
        /// <summary>
        /// Year differs from its Day, Month and time neighbours by a second byte of 0x02 instead of
        /// 0x01. That gives 42 × 65536 + 0x0230 = 2752512 + 560 = 2753072 for the Get and 2753073
        /// for the Set.
        /// </summary>
        GetDateYear  = 0x002A0230u,  // 0 ===> GetDateYear 
        SetDateYear  = 0x002A0231u,  // 0 ===> SetDateYear 
        GetDateYearStr  = 0x002A1030u,  // 0 ===> GetDateYearStr 
        GetTimeSec  = 0x002B0130u,  // 0 ===> GetTimeSec 
        SetTimeSec  = 0x002B0131u,  // 0 ===> SetTimeSec 
        GetTimeSecStr  = 0x002B1030u,  // 0 ===> GetTimeSecStr 
        GetTimeMin  = 0x002C0130u,  // 0 ===> GetTimeMin 
        SetTimeMin  = 0x002C0131u,  // 0 ===> SetTimeMin 
        GetTimeMinStr  = 0x002C1030u,  // 0 ===> GetTimeMinStr 
        GetTimeHrs  = 0x002D0130u,  // 0 ===> GetTimeHrs 
        SetTimeHrs  = 0x002D0131u,  // 0 ===> SetTimeHrs 
        GetTimeHrsStr  = 0x002D1030u,  // 0 ===> GetTimeHrsStr 
        /// <summary>
        /// The upper half 0x002E holds three members listed in ascending order of their low 16
        /// bits: 0x0031, then 0x0830, then 0x1030, with the Set first. The ULong suffix goes with
        /// the 0x08 second byte here, as it also does on SetMpeg4FrameSkipRatioULong.
        /// </summary>
        SetHardwareVersion  = 0x002E0031u,  // 0 ===> SetHardwareVersion 
        GetHardwareVersionULong  = 0x002E0830u,  // 0 ===> GetHardwareVersionULong 
        GetHardwareVersion  = 0x002E1030u,  // 0 ===> GetHardwareVersion 
        /// <summary>
        /// This pair has the same shape as DateWday: SetSoftwareVersion at 0x0031 and
        /// GetSoftwareVersion at 0x1030 under the upper half 0x002F, 4095 apart.
        /// </summary>
        SetSoftwareVersion  = 0x002F0031u,  // 0 ===> SetSoftwareVersion 
        GetSoftwareVersion  = 0x002F1030u,  // 0 ===> GetSoftwareVersion 
        /// <summary>
        /// The On members here and the matching Off members further down carry the second byte
        /// 0x00. The Val members of the same names, such as GetVideoAlarmVal at 0x008A0130, carry
        /// 0x01 and have upper halves of their own, so On, Off and Val are three unrelated numbers.
        /// </summary>
        GetVideoAlarmOn  = 0x00300030u,  // 0 ===> GetVideoAlarmOn 
        SetVideoAlarmOn  = 0x00300031u,  // 0 ===> SetVideoAlarmOn 
        GetMotionAlarmOn  = 0x00310030u,  // 0 ===> GetMotionAlarmOn 
        SetMotionAlarmOn  = 0x00310031u,  // 0 ===> SetMotionAlarmOn 
        GetAlarmInputOn  = 0x00350030u,  // 0 ===> GetAlarmInputOn 
        SetAlarmInputOn  = 0x00350031u,  // 0 ===> SetAlarmInputOn 
        GetAlarmInputLow  = 0x00360030u,  // 0 ===> GetAlarmInputLow 
        SetAlarmInputLow  = 0x00360031u,  // 0 ===> SetAlarmInputLow 
        GetAlarmInputHigh  = 0x00370030u,  // 0 ===> GetAlarmInputHigh 
        SetAlarmInputHigh  = 0x00370031u,  // 0 ===> SetAlarmInputHigh 
        /// <summary>
        /// The Flag-suffixed members in this list all carry the second byte 0x00. For example,
        /// GetAlarmConnectOnFlag is 0x3C × 65536 + 48 = 3932160 + 48 = 3932208.
        /// </summary>
        GetAlarmConnectOnFlag  = 0x003C0030u,  // 0 ===> GetAlarmConnectOnFlag 
        SetAlarmConnectOnFlag  = 0x003C0031u,  // 0 ===> SetAlarmConnectOnFlag 
        GetAlarmConnectOffFlag  = 0x003D0030u,  // 0 ===> GetAlarmConnectOffFlag 
        SetAlarmConnectOffFlag  = 0x003D0031u,  // 0 ===> SetAlarmConnectOffFlag 
        /// <summary>
        /// The numeric and Str forms are far apart: GetAlarmConnectToIp is 0x00410830 and
        /// GetAlarmConnectToIpStr is 0x00811030. Their upper halves differ by 0x40 = 64, so any
        /// mapping between the two forms has to be listed by hand.
        /// </summary>
        GetAlarmConnectToIp  = 0x00410830u,  // 0 ===> GetAlarmConnectToIp 
        SetAlarmConnectToIp  = 0x00410831u,  // 0 ===> SetAlarmConnectToIp 
        /// <summary>
        /// Four members share the upper half 0x0045: this Flag pair with second byte 0x00 and the
        /// plain pair below with 0x10. They differ by exactly 0x1000 = 4096. GetAlarmMailToFlag is
        /// 4521984 + 48 = 4522032, and GetAlarmMailTo is 4526128.
        /// </summary>
        GetAlarmMailToFlag  = 0x00450030u,  // 0 ===> GetAlarmMailToFlag 
        SetAlarmMailToFlag  = 0x00450031u,  // 0 ===> SetAlarmMailToFlag 
        GetAlarmMailTo  = 0x00451030u,  // 0 ===> GetAlarmMailTo 
        SetAlarmMailTo  = 0x00451031u,  // 0 ===> SetAlarmMailTo 
        GetRelaisIdleOpen  = 0x00460030u,  // 0 ===> GetRelaisIdleOpen 
        SetRelaisIdleOpen  = 0x00460031u,  // 0 ===> SetRelaisIdleOpen 
        GetRelaisIdleClosed  = 0x00470030u,  // 0 ===> GetRelaisIdleClosed 
        SetRelaisIdleClosed  = 0x00470031u,  // 0 ===> SetRelaisIdleClosed 
        /// <summary>
        /// This Val member carries 0x01. The mode members that go with it are spread over unrelated
        /// upper halves: 0x0049, 0x0050 and 0x0051 here, and later 0x00A6 to 0x00A8 and 0x024D.
        /// They therefore do not form one contiguous numeric range that could be iterated.
        /// </summary>
        GetRelaisOpMode  = 0x00480130u,  // 0 ===> GetRelaisOpMode 
        SetRelaisOpMode  = 0x00480131u,  // 0 ===> SetRelaisOpMode 
        GetRelaisOpModeBistable  = 0x00490030u,  // 0 ===> GetRelaisOpModeBistable 
        SetRelaisOpModeBistable  = 0x00490031u,  // 0 ===> SetRelaisOpModeBistable 
        GetRelaisOpModeMonos05  = 0x00500030u,  // 0 ===> GetRelaisOpModeMonos05 
        SetRelaisOpModeMonos05  = 0x00500031u,  // 0 ===> SetRelaisOpModeMonos05 
        GetRelaisOpModeMonos1  = 0x00510030u,  // 0 ===> GetRelaisOpModeMonos1 
        SetRelaisOpModeMonos1  = 0x00510031u,  // 0 ===> SetRelaisOpModeMonos1 
        /// <summary>
        /// The RelaisFollow members are scattered in the same way. The Val member is at 0x0052,
        /// Motion through Videoa are at 0x0053 to 0x0056, FollowNone is at 0x009F,
        /// FollowRemoteInput is at 0x010B and FollowContrastAlarm is at 0x0927.
        /// </summary>
        GetRelaisFollow  = 0x00520130u,  // 0 ===> GetRelaisFollow 
        SetRelaisFollow  = 0x00520131u,  // 0 ===> SetRelaisFollow 
        GetRelaisFollowMotion  = 0x00530030u,  // 0 ===> GetRelaisFollowMotion 
        SetRelaisFollowMotion  = 0x00530031u,  // 0 ===> SetRelaisFollowMotion 
        GetRelaisFollowConnection  = 0x00540030u,  // 0 ===> GetRelaisFollowConnection 
        SetRelaisFollowConnection  = 0x00540031u,  // 0 ===> SetRelaisFollowConnection 
        GetRelaisFollowInput  = 0x00550030u,  // 0 ===> GetRelaisFollowInput 
        SetRelaisFollowInput  = 0x00550031u,  // 0 ===> SetRelaisFollowInput 
        GetRelaisFollowVideoa  = 0x00560030u,  // 0 ===> GetRelaisFollowVideoa 
        SetRelaisFollowVideoa  = 0x00560031u,  // 0 ===> SetRelaisFollowVideoa 
        /// <summary>
        /// GetIpStr is 0x007C1030 = 124 × 65536 + 4144 = 8130608, against 67632 for GetIp. Most
        /// Str-suffixed members carry 0x10 in their second byte, while the plain address members
        /// around them carry 0x08.
        /// </summary>
        GetIpStr  = 0x007C1030u,  // 0 ===> GetIpStr 
        SetIpStr  = 0x007C1031u,  // 0 ===> SetIpStr 
        GetSubnetStr  = 0x007D1030u,  // 0 ===> GetSubnetStr 
        SetSubnetStr  = 0x007D1031u,  // 0 ===> SetSubnetStr 
        GetGatewayIpStr  = 0x007F1030u,  // 0 ===> GetGatewayIpStr 
        SetGatewayIpStr  = 0x007F1031u,  // 0 ===> SetGatewayIpStr 
        GetMailserverIpStr  = 0x00801030u,  // 0 ===> GetMailserverIpStr 
        SetMailserverIpStr  = 0x00801031u,  // 0 ===> SetMailserverIpStr 
        GetAlarmConnectToIpStr  = 0x00811030u,  // 0 ===> GetAlarmConnectToIpStr 
        SetAlarmConnectToIpStr  = 0x00811031u,  // 0 ===> SetAlarmConnectToIpStr 
        /// <summary>
        /// There are two bandwidth codes under different upper halves: GetVideoBandwidth at 0x0082
        /// and GetVideoBandwidthKbps at 0x01EC. Both have the second byte 0x08, so that byte alone
        /// does not tell them apart.
        /// </summary>
        GetVideoBandwidth  = 0x00820830u,  // 0 ===> GetVideoBandwidth 
        SetVideoBandwidth  = 0x00820831u,  // 0 ===> SetVideoBandwidth 
        /// <summary>
        /// Only the Get name has the Octet suffix, but the two members still pair by the shared
        /// upper half 0x0084 and consecutive values. The Get is 132 × 65536 + 0x0130 (304) =
        /// 8651056, and the Set is 8651057. The Octet suffix goes with the 0x01 second byte here
        /// and on GetOemExtIdOctet.
        /// </summary>
        GetNameStampValOctet  = 0x00840130u,  // 0 ===> GetNameStampValOctet 
        SetNameStampVal  = 0x00840131u,  // 0 ===> SetNameStampVal 
        GetTimeStampVal  = 0x00850130u,  // 0 ===> GetTimeStampVal 
        SetTimeStampVal  = 0x00850131u,  // 0 ===> SetTimeStampVal 
        GetVideoAlarmVal  = 0x008A0130u,  // 0 ===> GetVideoAlarmVal 
        SetVideoAlarmVal  = 0x008A0131u,  // 0 ===> SetVideoAlarmVal 
        GetMotionAlarmVal  = 0x008B0130u,  // 0 ===> GetMotionAlarmVal 
        SetMotionAlarmVal  = 0x008B0131u,  // 0 ===> SetMotionAlarmVal 
        GetAlarmInputVal  = 0x008C0130u,  // 0 ===> GetAlarmInputVal 
        SetAlarmInputVal  = 0x008C0131u,  // 0 ===> SetAlarmInputVal 
        GetAlarmInputLhVal  = 0x008D0130u,  // 0 ===> GetAlarmInputLhVal 
        SetAlarmInputLhVal  = 0x008D0131u,  // 0 ===> SetAlarmInputLhVal 
        GetAlarmDispVal  = 0x008E0130u,  // 0 ===> GetAlarmDispVal 
        SetAlarmDispVal  = 0x008E0131u,  // 0 ===> SetAlarmDispVal 
        /// <summary>
        /// This member has the 0x14 second byte: 0x0090 × 65536 + 0x1430 = 9437184 + 5168 =
        /// 9442352.
        /// </summary>
        GetAlarmString  = 0x00901430u,  // 0 ===> GetAlarmString 
        SetAlarmString  = 0x00901431u,  // 0 ===> SetAlarmString 
        GetAlarmMailOn  = 0x00910030u,  // 0 ===> GetAlarmMailOn 
        SetAlarmMailOn  = 0x00910031u,  // 0 ===> SetAlarmMailOn 
        GetAlarmMailOff  = 0x00920030u,  // 0 ===> GetAlarmMailOff 
        SetAlarmMailOff  = 0x00920031u,  // 0 ===> SetAlarmMailOff 
        GetRelaisIdleVal  = 0x00930130u,  // 0 ===> GetRelaisIdleVal 
        SetRelaisIdleVal  = 0x00930131u,  // 0 ===> SetRelaisIdleVal 
        GetRelaisSwitch  = 0x00940030u,  // 0 ===> GetRelaisSwitch 
        SetRelaisSwitch  = 0x00940031u,  // 0 ===> SetRelaisSwitch 
        GetMotionAlarmOff  = 0x00970030u,  // 0 ===> GetMotionAlarmOff 
        SetMotionAlarmOff  = 0x00970031u,  // 0 ===> SetMotionAlarmOff 
        GetVideoAlarmOff  = 0x00980030u,  // 0 ===> GetVideoAlarmOff 
        SetVideoAlarmOff  = 0x00980031u,  // 0 ===> SetVideoAlarmOff 
        GetAlarmInputOff  = 0x00990030u,  // 0 ===> GetAlarmInputOff 
        SetAlarmInputOff  = 0x00990031u,  // 0 ===> SetAlarmInputOff 
        GetAlarmConnectVal  = 0x009D0130u,  // 0 ===> GetAlarmConnectVal 
        SetAlarmConnectVal  = 0x009D0131u,  // 0 ===> SetAlarmConnectVal 
        GetAlarmMailVal  = 0x009E0130u,  // 0 ===> GetAlarmMailVal 
        SetAlarmMailVal  = 0x009E0131u,  // 0 ===> SetAlarmMailVal 
        GetRelaisFollowNone  = 0x009F0030u,  // 0 ===> GetRelaisFollowNone 
        SetRelaisFollowNone  = 0x009F0031u,  // 0 ===> SetRelaisFollowNone 
        /// <summary>
        /// AutoConnect On, Off and Val take three consecutive upper halves, 0x00A1 to 0x00A3. On
        /// and Off carry 0x00 in the second byte, and Val carries 0x01.
        /// </summary>
        GetAutoConnectOn  = 0x00A10030u,  // 0 ===> GetAutoConnectOn 
        SetAutoConnectOn  = 0x00A10031u,  // 0 ===> SetAutoConnectOn 
        GetAutoConnectOff  = 0x00A20030u,  // 0 ===> GetAutoConnectOff 
        SetAutoConnectOff  = 0x00A20031u,  // 0 ===> SetAutoConnectOff 
        GetAutoConnectVal  = 0x00A30130u,  // 0 ===> GetAutoConnectVal 
        SetAutoConnectVal  = 0x00A30131u,  // 0 ===> SetAutoConnectVal 
        GetRelaisOpModeMonos2  = 0x00A60030u,  // 0 ===> GetRelaisOpModeMonos2 
        SetRelaisOpModeMonos2  = 0x00A60031u,  // 0 ===> SetRelaisOpModeMonos2 
        GetRelaisOpModeMonos5  = 0x00A70030u,  // 0 ===> GetRelaisOpModeMonos5 
        SetRelaisOpModeMonos5  = 0x00A70031u,  // 0 ===> SetRelaisOpModeMonos5 
        GetRelaisOpModeMonos10  = 0x00A80030u,  // 0 ===> GetRelaisOpModeMonos10 
        SetRelaisOpModeMonos10  = 0x00A80031u,  // 0 ===> SetRelaisOpModeMonos10 
        GetDhcpVal  = 0x00AF0130u,  // 0 ===> GetDhcpVal 
        SetDhcpVal  = 0x00AF0131u,  // 0 ===> SetDhcpVal 
        /// <summary>
        /// Here the Str variant sits in the very next upper half (0x00B6, then 0x00B7), unlike
        /// GetIp and GetIpStr. The gap between GetSnmpTrapsHost and GetSnmpTrapsHostStr is
        /// 0x00010800 = 65536 + 2048 = 67584.
        /// </summary>
        GetSnmpTrapsHost = 0x00B60830u, // 0 ===> GetSnmpTrapsHost
        SetSnmpTrapsHost = 0x00B60831u, // 0 ===> SetSnmpTrapsHost
        GetSnmpTrapsHostStr = 0x00B71030u, // 0 ===> GetSnmpTrapsHostStr
        SetSnmpTrapsHostStr = 0x00B71031u, // 0 ===> SetSnmpTrapsHostStr
        /// <summary>
        /// The Get carries 0x0C and the Set carries 0x00 in the second byte. That makes them
        /// 12323888 and 12320817, 3071 (0x0BFF) apart, with the Get the larger of the two.
        /// </summary>
        GetMacAddress = 0x00BC0C30u,  // 0 ===> GetMacAddress 
        SetMacAddress = 0x00BC0031u, // 0 ===> SetMacAddress 
        GetInputPinName  = 0x01081430u,  // 0 ===> GetInputPinName 
        SetInputPinName  = 0x01081431u,  // 0 ===> SetInputPinName 
        GetRelaisName  = 0x01091430u,  // 0 ===> GetRelaisName 
        SetRelaisName  = 0x01091431u,  // 0 ===> SetRelaisName 
        GetRelaisFollowRemoteInput  = 0x010B0030u,  // 0 ===> GetRelaisFollowRemoteInput 
        SetRelaisFollowRemoteInput  = 0x010B0031u,  // 0 ===> SetRelaisFollowRemoteInput 
        /// <summary>
        /// GetRemotePassword (0x010C1030) and GetRemotePasswordDecoded (0x010D0030) are among the
        /// first members whose upper half goes above 0x00FF. Each has its own Set at value + 1.
        /// </summary>
        GetRemotePassword  = 0x010C1030u,  // 0 ===> GetRemotePassword 
        SetRemotePassword  = 0x010C1031u,  // 0 ===> SetRemotePassword 
        GetRemotePasswordDecoded  = 0x010D0030u,  // 0 ===> GetRemotePasswordDecoded 
        SetRemotePasswordDecoded  = 0x010D0031u,  // 0 ===> SetRemotePasswordDecoded 
        /// <summary>
        /// The Set is listed first because its value is lower. SetFtpServerIp is 0x01190831 =
        /// 18417713 and GetFtpServerIp is 0x01191030 = 18419760, so the Get is 2047 (0x07FF) above
        /// the Set.
        /// </summary>
        SetFtpServerIp  = 0x01190831u,  // 0 ===> SetFtpServerIp 
        GetFtpServerIp  = 0x01191030u,  // 0 ===> GetFtpServerIp 
        GetFtpServerIpStr  = 0x011A1030u,  // 0 ===> GetFtpServerIpStr 
        SetFtpServerIpStr  = 0x011A1031u,  // 0 ===> SetFtpServerIpStr 
        GetFtpServerLogin  = 0x011B1030u,  // 0 ===> GetFtpServerLogin 
        SetFtpServerLogin  = 0x011B1031u,  // 0 ===> SetFtpServerLogin 
        GetFtpServerPassword  = 0x011C1030u,  // 0 ===> GetFtpServerPassword 
        SetFtpServerPassword  = 0x011C1031u,  // 0 ===> SetFtpServerPassword 
        GetFtpServerPath  = 0x011D1030u,  // 0 ===> GetFtpServerPath 
        SetFtpServerPath  = 0x011D1031u,  // 0 ===> SetFtpServerPath 
        /// <summary>
        /// SetFtpServerUploadTime and GetFtpServerUploadTime have the same 0x0831/0x1030 split
        /// under the upper half 0x011E, 2047 apart.
        /// </summary>
        SetFtpServerUploadTime  = 0x011E0831u,  // 0 ===> SetFtpServerUploadTime 
        GetFtpServerUploadTime  = 0x011E1030u,  // 0 ===> GetFtpServerUploadTime 
        GetLedBlinking  = 0x013D0030u,  // 0 ===> GetLedBlinking 
        SetLedBlinking  = 0x013D0031u,  // 0 ===> SetLedBlinking 
        GetMasterpwdChallenge  = 0x013F0030u,  // 0 ===> GetMasterpwdChallenge 
        SetMasterpwdChallenge  = 0x013F0031u,  // 0 ===> SetMasterpwdChallenge 
        /// <summary>
        /// The multicast group takes the upper halves 0x01B1 to 0x01B5. The address pair carries
        /// 0x08 and the port pair carries 0x02, and their Str forms at 0x01B4 and 0x01B5 carry
        /// 0x10.
        /// </summary>
        GetMulticastGroupIp  = 0x01B10830u,  // 0 ===> GetMulticastGroupIp 
        SetMulticastGroupIp  = 0x01B10831u,  // 0 ===> SetMulticastGroupIp 
        /// <summary>
        /// Port-named members carry the second byte 0x02, as do GetConfAlarmIpPort, the Mpeg2 and
        /// Mpeg4 port pairs, GetLocalHttpPort, GetDiscoverPort and GetSnmpServerPort. This member
        /// is 0x01B2 × 65536 + 560 = 28442624 + 560 = 28443184.
        /// </summary>
        GetMulticastAudioPort  = 0x01B20230u,  // 0 ===> GetMulticastAudioPort 
        SetMulticastAudioPort  = 0x01B20231u,  // 0 ===> SetMulticastAudioPort 
        GetMulticastGroupIpStr  = 0x01B41030u,  // 0 ===> GetMulticastGroupIpStr 
        SetMulticastGroupIpStr  = 0x01B41031u,  // 0 ===> SetMulticastGroupIpStr 
        GetMulticastAudioPortStr  = 0x01B51030u,  // 0 ===> GetMulticastAudioPortStr 
        SetMulticastAudioPortStr  = 0x01B51031u,  // 0 ===> SetMulticastAudioPortStr 
        GetStreamingVal  = 0x01B90130u,  // 0 ===> GetStreamingVal 
        SetStreamingVal  = 0x01B90131u,  // 0 ===> SetStreamingVal 
        /// <summary>
        /// Five state pairs take the consecutive upper halves 0x01C0 to 0x01C4, each with the
        /// second byte 0x00. Adjacent Gets therefore differ by exactly 65536.
        /// </summary>
        GetInputPinState  = 0x01C00030u,  // 0 ===> GetInputPinState 
        SetInputPinState  = 0x01C00031u,  // 0 ===> SetInputPinState 
        GetRelayOutputState  = 0x01C10030u,  // 0 ===> GetRelayOutputState 
        SetRelayOutputState  = 0x01C10031u,  // 0 ===> SetRelayOutputState 
        GetVideoAlarmState  = 0x01C20030u,  // 0 ===> GetVideoAlarmState 
        SetVideoAlarmState  = 0x01C20031u,  // 0 ===> SetVideoAlarmState 
        GetMotionAlarmState  = 0x01C30030u,  // 0 ===> GetMotionAlarmState 
        SetMotionAlarmState  = 0x01C30031u,  // 0 ===> SetMotionAlarmState 
        GetForceHwReset  = 0x01C40030u,  // 0 ===> GetForceHwReset 
        SetForceHwReset  = 0x01C40031u,  // 0 ===> SetForceHwReset 
        /// <summary>
        /// The maximum-bandwidth codes exist twice: at 0x01D1 here and as the Kbps form at 0x01ED.
        /// Both carry 0x08, so choosing between them depends on the member, not on any bit pattern.
        /// </summary>
        GetMaxVidTxBandwidth  = 0x01D10830u,  // 0 ===> GetMaxVidTxBandwidth 
        SetMaxVidTxBandwidth  = 0x01D10831u,  // 0 ===> SetMaxVidTxBandwidth 
        GetVidTxBandwidth  = 0x01D20830u,  // 0 ===> GetVidTxBandwidth 
        SetVidTxBandwidth  = 0x01D20831u,  // 0 ===> SetVidTxBandwidth 
        GetReqFastUpdate  = 0x01D30030u,  // 0 ===> GetReqFastUpdate 
        SetReqFastUpdate  = 0x01D30031u,  // 0 ===> SetReqFastUpdate 
        GetJoinStreamNow  = 0x01D40030u,  // 0 ===> GetJoinStreamNow 
        SetJoinStreamNow  = 0x01D40031u,  // 0 ===> SetJoinStreamNow 
        /// <summary>
        /// This is another Set-before-Get pair. SetNbrOfVideoIn is 0x01D60031 = 30801969 and
        /// GetNbrOfVideoIn is 0x01D60830 = 30804016, 2047 apart. NbrOfAlarmIn, NbrOfAlarmOut and
        /// MasterSwitchInNbr below have the same layout.
        /// </summary>
        SetNbrOfVideoIn  = 0x01D60031u,  // 0 ===> SetNbrOfVideoIn 
        GetNbrOfVideoIn  = 0x01D60830u,  // 0 ===> GetNbrOfVideoIn 
        GetViewCount = 0x01D70000u, // 0 ===> GetViewCount
        GetTilesCount = 0x01D80000u, // 0 ===> GetTilesCount
        SetNbrOfAlarmIn  = 0x01DB0031u,  // 0 ===> SetNbrOfAlarmIn 
        GetNbrOfAlarmIn  = 0x01DB0830u,  // 0 ===> GetNbrOfAlarmIn 
        SetNbrOfAlarmOut  = 0x01DC0031u,  // 0 ===> SetNbrOfAlarmOut 
        GetNbrOfAlarmOut  = 0x01DC0830u,  // 0 ===> GetNbrOfAlarmOut 
        SetMasterSwitchInNbr  = 0x01DD0031u,  // 0 ===> SetMasterSwitchInNbr 
        GetMasterSwitchInNbr  = 0x01DD0830u,  // 0 ===> GetMasterSwitchInNbr 
        GetMotionDetectMask  = 0x01E20C30u,  // 0 ===> GetMotionDetectMask 
        SetMotionDetectMask  = 0x01E20C31u,  // 0 ===> SetMotionDetectMask 
        /// <summary>
        /// BrowserLanguage Val and its five numbered members take the consecutive upper halves
        /// 0x01E3 to 0x01E8. Val carries 0x01 and the numbered ones carry 0x00, so
        /// GetBrowserLanguage1 is 0x01E4 × 65536 + 48 = 31719424 + 48 = 31719472.
        /// </summary>
        GetBrowserLanguageVal  = 0x01E30130u,  // 0 ===> GetBrowserLanguageVal 
        SetBrowserLanguageVal  = 0x01E30131u,  // 0 ===> SetBrowserLanguageVal 
        GetBrowserLanguage1  = 0x01E40030u,  // 0 ===> GetBrowserLanguage1 
        SetBrowserLanguage1  = 0x01E40031u,  // 0 ===> SetBrowserLanguage1 
        GetBrowserLanguage2  = 0x01E50030u,  // 0 ===> GetBrowserLanguage2 
        SetBrowserLanguage2  = 0x01E50031u,  // 0 ===> SetBrowserLanguage2 
        GetBrowserLanguage3  = 0x01E60030u,  // 0 ===> GetBrowserLanguage3 
        SetBrowserLanguage3  = 0x01E60031u,  // 0 ===> SetBrowserLanguage3 
        GetBrowserLanguage4  = 0x01E70030u,  // 0 ===> GetBrowserLanguage4 
        SetBrowserLanguage4  = 0x01E70031u,  // 0 ===> SetBrowserLanguage4 
        GetBrowserLanguage5  = 0x01E80030u,  // 0 ===> GetBrowserLanguage5 
        SetBrowserLanguage5  = 0x01E80031u,  // 0 ===> SetBrowserLanguage5 
        GetBrowserDatetimeFormatVal  = 0x01E90130u,  // 0 ===> GetBrowserDatetimeFormatVal 
        SetBrowserDatetimeFormatVal  = 0x01E90131u,  // 0 ===> SetBrowserDatetimeFormatVal 
        GetBrowserDatetimeFormat1  = 0x01EA0030u,  // 0 ===> GetBrowserDatetimeFormat1 
        SetBrowserDatetimeFormat1  = 0x01EA0031u,  // 0 ===> SetBrowserDatetimeFormat1 
        /// <summary>
        /// Only the Get carries the Flag suffix, but it and SetBrowserDatetimeFormat2 share the
        /// upper half 0x01EB and differ by exactly 1. SetBrowserDatetimeFormat3 sits alone in the
        /// upper half 0x0266.
        /// </summary>
        GetBrowserDatetimeFormat2Flag  = 0x01EB0030u,  // 0 ===> GetBrowserDatetimeFormat2Flag 
        SetBrowserDatetimeFormat2  = 0x01EB0031u,  // 0 ===> SetBrowserDatetimeFormat2 
        GetVideoBandwidthKbps  = 0x01EC0830u,  // 0 ===> GetVideoBandwidthKbps 
        SetVideoBandwidthKbps  = 0x01EC0831u,  // 0 ===> SetVideoBandwidthKbps 
        GetMaxVidTxBandwidthKbps  = 0x01ED0830u,  // 0 ===> GetMaxVidTxBandwidthKbps 
        SetMaxVidTxBandwidthKbps  = 0x01ED0831u,  // 0 ===> SetMaxVidTxBandwidthKbps 
        GetBrowserVideoPresentationVal  = 0x01EE0130u,  // 0 ===> GetBrowserVideoPresentationVal 
        SetBrowserVideoPresentationVal  = 0x01EE0131u,  // 0 ===> SetBrowserVideoPresentationVal 
        GetSerialPortAppVal  = 0x01F10130u,  // 0 ===> GetSerialPortAppVal 
        SetSerialPortAppVal  = 0x01F10131u,  // 0 ===> SetSerialPortAppVal 
        GetSerialPortModeVal  = 0x02080130u,  // 0 ===> GetSerialPortModeVal 
        SetSerialPortModeVal  = 0x02080131u,  // 0 ===> SetSerialPortModeVal 
        GetSerialPortHdModeVal  = 0x020B0130u,  // 0 ===> GetSerialPortHdModeVal 
        SetSerialPortHdModeVal  = 0x020B0131u,  // 0 ===> SetSerialPortHdModeVal 
        GetMotionFlags  = 0x02110C30u,  // 0 ===> GetMotionFlags 
        /// <summary>
        /// This member is 0x0214 × 65536 + 2096 = 34865152 + 2096 = 34867248.
        /// </summary>
        GetVideoEncBitrate  = 0x02140830u,  // 0 ===> GetVideoEncBitrate 
        SetVideoEncBitrate  = 0x02140831u,  // 0 ===> SetVideoEncBitrate 
        GetJpegPostModeSingle  = 0x02480030u,  // 0 ===> GetJpegPostModeSingle 
        SetJpegPostModeSingle  = 0x02480031u,  // 0 ===> SetJpegPostModeSingle 
        GetJpegPostModeSeries  = 0x02490030u,  // 0 ===> GetJpegPostModeSeries 
        SetJpegPostModeSeries  = 0x02490031u,  // 0 ===> SetJpegPostModeSeries 
        GetJpegPostModeStamped  = 0x024A0030u,  // 0 ===> GetJpegPostModeStamped 
        SetJpegPostModeStamped  = 0x024A0031u,  // 0 ===> SetJpegPostModeStamped 
        GetJpegPostModeVal  = 0x024B0130u,  // 0 ===> GetJpegPostModeVal 
        SetJpegPostModeVal  = 0x024B0131u,  // 0 ===> SetJpegPostModeVal 
        GetJpegPostNbr  = 0x024C0130u,  // 0 ===> GetJpegPostNbr 
        SetJpegPostNbr  = 0x024C0131u,  // 0 ===> SetJpegPostNbr 
        GetRelaisOpModeMonos60  = 0x024D0030u,  // 0 ===> GetRelaisOpModeMonos60 
        SetRelaisOpModeMonos60  = 0x024D0031u,  // 0 ===> SetRelaisOpModeMonos60 
        /// <summary>
        /// The second byte 0x04 appears here for the first time in the list. The Get is 0x024E ×
        /// 65536 + 0x0430 (1072) = 38666240 + 1072 = 38667312. GetTimeZoneString at 0xD0271430 is a
        /// separate, much larger code.
        /// </summary>
        GetTimezone  = 0x024E0430u,  // 0 ===> GetTimezone 
        SetTimezone  = 0x024E0431u,  // 0 ===> SetTimezone 
        GetNtpServerIpStr  = 0x024F1030u,  // 0 ===> GetNtpServerIpStr 
        SetNtpServerIpStr  = 0x024F1031u,  // 0 ===> SetNtpServerIpStr 
        GetAlarmEmailLayoutStd  = 0x02590030u,  // 0 ===> GetAlarmEmailLayoutStd 
        SetAlarmEmailLayoutStd  = 0x02590031u,  // 0 ===> SetAlarmEmailLayoutStd 
        GetAlarmEmailLayoutSms  = 0x025A0030u,  // 0 ===> GetAlarmEmailLayoutSms 
        SetAlarmEmailLayoutSms  = 0x025A0031u,  // 0 ===> SetAlarmEmailLayoutSms 
        GetAlarmEmailLayoutVal  = 0x025B0130u,  // 0 ===> GetAlarmEmailLayoutVal 
        SetAlarmEmailLayoutVal  = 0x025B0131u,  // 0 ===> SetAlarmEmailLayoutVal 
        GetVidEncoderOn  = 0x02620030u,  // 0 ===> GetVidEncoderOn 
        SetVidEncoderOn  = 0x02620031u,  // 0 ===> SetVidEncoderOn 
        GetVidEncoderOff  = 0x02630030u,  // 0 ===> GetVidEncoderOff 
        SetVidEncoderOff  = 0x02630031u,  // 0 ===> SetVidEncoderOff 
        GetVidDecoderOn  = 0x02640030u,  // 0 ===> GetVidDecoderOn 
        SetVidDecoderOn  = 0x02640031u,  // 0 ===> SetVidDecoderOn 
        GetVidDecoderOff  = 0x02650030u,  // 0 ===> GetVidDecoderOff 
        SetVidDecoderOff  = 0x02650031u,  // 0 ===> SetVidDecoderOff 
        SetBrowserDatetimeFormat3  = 0x02660031u,  // 0 ===> SetBrowserDatetimeFormat3 
        GetMulticastTtl  = 0x02670130u,  // 0 ===> GetMulticastTtl 
        SetMulticastTtl  = 0x02670131u,  // 0 ===> SetMulticastTtl 
        GetJpegpostFormatVal  = 0x026D0130u,  // 0 ===> GetJpegpostFormatVal 
        SetJpegpostFormatVal  = 0x026D0131u,  // 0 ===> SetJpegpostFormatVal 
        GetVideoTerminationResistorOn  = 0x02740030u,  // 0 ===> GetVideoTerminationResistorOn 
        SetVideoTerminationResistorOn  = 0x02740031u,  // 0 ===> SetVideoTerminationResistorOn 
        GetVideoTerminationResistorOff  = 0x02750030u,  // 0 ===> GetVideoTerminationResistorOff 
        SetVideoTerminationResistorOff  = 0x02750031u,  // 0 ===> SetVideoTerminationResistorOff 
        GetActivexReqBandwidthKb  = 0x02760830u,  // 0 ===> GetActivexReqBandwidthKb 
        SetActivexReqBandwidthKb  = 0x02760831u,  // 0 ===> SetActivexReqBandwidthKb 
        GetSerialPortRate  = 0x027E0830u,  // 0 ===> GetSerialPortRate 
        SetSerialPortRate  = 0x027E0831u,  // 0 ===> SetSerialPortRate 
        GetSerialPortBits  = 0x027F0130u,  // 0 ===> GetSerialPortBits 
        SetSerialPortBits  = 0x027F0131u,  // 0 ===> SetSerialPortBits 
        GetSerialPortStbits  = 0x02800130u,  // 0 ===> GetSerialPortStbits 
        SetSerialPortStbits  = 0x02800131u,  // 0 ===> SetSerialPortStbits 
        GetSerialPortPar  = 0x02810130u,  // 0 ===> GetSerialPortPar 
        SetSerialPortPar  = 0x02810131u,  // 0 ===> SetSerialPortPar 
        GetMotionObjectDirection  = 0x02840130u,  // 0 ===> GetMotionObjectDirection 
        SetMotionObjectDirection  = 0x02840131u,  // 0 ===> SetMotionObjectDirection 
        GetMulticastMpeg2Port  = 0x02850230u,  // 0 ===> GetMulticastMpeg2Port 
        SetMulticastMpeg2Port  = 0x02850231u,  // 0 ===> SetMulticastMpeg2Port 
        GetMulticastMpeg4Port  = 0x02860230u,  // 0 ===> GetMulticastMpeg4Port 
        SetMulticastMpeg4Port  = 0x02860231u,  // 0 ===> SetMulticastMpeg4Port 
        GetMulticastMpeg2PortStr  = 0x02871030u,  // 0 ===> GetMulticastMpeg2PortStr 
        SetMulticastMpeg2PortStr  = 0x02871031u,  // 0 ===> SetMulticastMpeg2PortStr 
        GetMulticastMpeg4PortStr  = 0x02881030u,  // 0 ===> GetMulticastMpeg4PortStr 
        SetMulticastMpeg4PortStr  = 0x02881031u,  // 0 ===> SetMulticastMpeg4PortStr 
        /// <summary>
        /// This Set has no neighbouring Get in the upper half 0x0289. Its Octet suffix goes with
        /// the 0x01 second byte: 0x0289 × 65536 + 0x0131 = 42532864 + 305 = 42533169.
        /// </summary>
        SetDefaultConnectionModeOctet  = 0x02890131u,  // 0 ===> SetDefaultConnectionModeOctet 
        GetMonitorName  = 0x028A1430u,  // 0 ===> GetMonitorName 
        SetMonitorName  = 0x028A1431u,  // 0 ===> SetMonitorName 
        GetPasswordSettings  = 0x028B1030u,  // 0 ===> GetPasswordSettings 
        SetPasswordSettings  = 0x028B1031u,  // 0 ===> SetPasswordSettings 
        /// <summary>
        /// The Decoded pair under the upper half 0x028C is ordered Set (0x0031) before Get
        /// (0x1030). The plain PasswordSettings pair sits one upper half lower, at 0x028B, with
        /// 0x10 on both.
        /// </summary>
        SetPasswordSettingsDecoded  = 0x028C0031u,  // 0 ===> SetPasswordSettingsDecoded 
        GetPasswordSettingsDecoded  = 0x028C1030u,  // 0 ===> GetPasswordSettingsDecoded 
        GetStartpageBackgroundUrl  = 0x028D1030u,  // 0 ===> GetStartpageBackgroundUrl 
        SetStartpageBackgroundUrl  = 0x028D1031u,  // 0 ===> SetStartpageBackgroundUrl 
        GetStartpageLogoUrl  = 0x028E1030u,  // 0 ===> GetStartpageLogoUrl 
        SetStartpageLogoUrl  = 0x028E1031u,  // 0 ===> SetStartpageLogoUrl 
        GetStartpagePresentationSwitches  = 0x028F0830u,  // 0 ===> GetStartpagePresentationSwitches 
        SetStartpagePresentationSwitches  = 0x028F0831u,  // 0 ===> SetStartpagePresentationSwitches 
        GetDynamicHtmlName  = 0x02981030u,  // 0 ===> GetDynamicHtmlName 
        SetDynamicHtmlName  = 0x02981031u,  // 0 ===> SetDynamicHtmlName 
        /// <summary>
        /// Both DynamicHtml members carry 0x0C, while the name pair at 0x0298 uses 0x10.
        /// </summary>
        GetDynamicHtmlData  = 0x02990C30u,  // 0 ===> GetDynamicHtmlData 
        SetDynamicHtmlData  = 0x02990C31u,  // 0 ===> SetDynamicHtmlData 
        /// <summary>
        /// The AlternativeAlarmIp pair is at 0x0302. The count members at 0x0303 are ordered Set
        /// (0x0031) then Get (0x0830), 2047 apart.
        /// </summary>
        GetAlternativeAlarmIp  = 0x03020830u,  // 0 ===> GetAlternativeAlarmIp 
        SetAlternativeAlarmIp  = 0x03020831u,  // 0 ===> SetAlternativeAlarmIp 
        SetNbrOfAlternativeAlarmIps  = 0x03030031u,  // 0 ===> SetNbrOfAlternativeAlarmIps 
        GetNbrOfAlternativeAlarmIps  = 0x03030830u,  // 0 ===> GetNbrOfAlternativeAlarmIps 
        /// <summary>
        /// Here the Get is listed first because 0x0030 is below 0x1031. GetAlternativeRemotePwd is
        /// 50593840 and SetAlternativeRemotePwd is 50597937, so the Set is 4097 (0x1001) above the
        /// Get.
        /// </summary>
        GetAlternativeRemotePwd  = 0x03040030u,  // 0 ===> GetAlternativeRemotePwd 
        SetAlternativeRemotePwd  = 0x03041031u,  // 0 ===> SetAlternativeRemotePwd 
        SetAlternativeRemoteDecoded  = 0x03050031u,  // 0 ===> SetAlternativeRemoteDecoded 
        GetAlarmConnectFollowInp1Flag  = 0x03060030u,  // 0 ===> GetAlarmConnectFollowInp1Flag 
        SetAlarmConnectFollowInp1  = 0x03060031u,  // 0 ===> SetAlarmConnectFollowInp1 
        GetMailfromIdentifier  = 0x03081030u,  // 0 ===> GetMailfromIdentifier 
        SetMailfromIdentifier  = 0x03081031u,  // 0 ===> SetMailfromIdentifier 
        GetStdMediaEncapsulationProtokol  = 0x03090130u,  // 0 ===> GetStdMediaEncapsulationProtokol 
        SetStdMediaEncapsulationProtokol  = 0x03090131u,  // 0 ===> SetStdMediaEncapsulationProtokol 
        GetStdMediaConnectionDirection  = 0x030C0130u,  // 0 ===> GetStdMediaConnectionDirection 
        SetStdMediaConnectionDirection  = 0x030C0131u,  // 0 ===> SetStdMediaConnectionDirection 
        GetAutoDisconnectTime  = 0x030D0830u,  // 0 ===> GetAutoDisconnectTime 
        SetAutoDisconnectTime  = 0x030D0831u,  // 0 ===> SetAutoDisconnectTime 
        SetAlarmConnectAssignToAlIp  = 0x030E0031u,  // 0 ===> SetAlarmConnectAssignToAlIp 
        GetDyndnsServer  = 0x030F0830u,  // 0 ===> GetDyndnsServer 
        SetDyndnsServer  = 0x030F0831u,  // 0 ===> SetDyndnsServer 
        GetDyndnsTimeout  = 0x03100830u,  // 0 ===> GetDyndnsTimeout 
        SetDyndnsTimeout  = 0x03100831u,  // 0 ===> SetDyndnsTimeout 
        GetDyndnsServerReply  = 0x03111030u,  // 0 ===> GetDyndnsServerReply 
        SetDyndnsServerReply  = 0x03111031u,  // 0 ===> SetDyndnsServerReply 
        /// <summary>
        /// The 0x05 block runs from upper half 0x0500 to 0x0516 and mostly uses the second byte
        /// 0x08. GetMpeg2Name (0x10), GetMpeg2Defaults, SetVideoInputFormat and
        /// SetMpeg2GetVcsKfirParams (0x00) differ. GetMpeg2GopStructure is 1280 × 65536 + 2096 =
        /// 83888176.
        /// </summary>
        GetMpeg2GopStructure  = 0x05000830u,  // 0 ===> GetMpeg2GopStructure 
        SetMpeg2GopStructure  = 0x05000831u,  // 0 ===> SetMpeg2GopStructure 
        GetMpeg2GopLength  = 0x05010830u,  // 0 ===> GetMpeg2GopLength 
        SetMpeg2GopLength  = 0x05010831u,  // 0 ===> SetMpeg2GopLength 
        GetMpeg2FrameSkipRatio  = 0x05020830u,  // 0 ===> GetMpeg2FrameSkipRatio 
        SetMpeg2FrameSkipRatio  = 0x05020831u,  // 0 ===> SetMpeg2FrameSkipRatio 
        GetMpeg2StreamFormat  = 0x05030830u,  // 0 ===> GetMpeg2StreamFormat 
        SetMpeg2StreamFormat  = 0x05030831u,  // 0 ===> SetMpeg2StreamFormat 
        SetVideoInputFormat  = 0x05040031u,  // 0 ===> SetVideoInputFormat 
        GetVideoInputFormat  = 0x05040830u,  // 0 ===> GetVideoInputFormat 
        GetMpeg2BandwidthKbps  = 0x05050830u,  // 0 ===> GetMpeg2BandwidthKbps 
        SetMpeg2BandwidthKbps  = 0x05050831u,  // 0 ===> SetMpeg2BandwidthKbps 
        GetMpeg2Mpeg1  = 0x05060830u,  // 0 ===> GetMpeg2Mpeg1 
        SetMpeg2Mpeg1  = 0x05060831u,  // 0 ===> SetMpeg2Mpeg1 
        GetMpeg2Resolution  = 0x05070830u,  // 0 ===> GetMpeg2Resolution 
        SetMpeg2Resolution  = 0x05070831u,  // 0 ===> SetMpeg2Resolution 
        GetMpeg2Name  = 0x05081030u,  // 0 ===> GetMpeg2Name 
        SetMpeg2Name  = 0x05081031u,  // 0 ===> SetMpeg2Name 
        GetMpeg2Defaults  = 0x05090030u,  // 0 ===> GetMpeg2Defaults 
        SetMpeg2Defaults  = 0x05090031u,  // 0 ===> SetMpeg2Defaults 
        SetMpeg2GetVcsKfirParams  = 0x050A0031u,  // 0 ===> SetMpeg2GetVcsKfirParams
        GetMpeg2CurrentParams  = 0x050B0830u,  // 0 ===> GetMpeg2CurrentParams 
        SetMpeg2CurrentParams  = 0x050B0831u,  // 0 ===> SetMpeg2CurrentParams 
        GetMpeg2BitrateCtrl  = 0x050D0830u,  // 0 ===> GetMpeg2BitrateCtrl 
        SetMpeg2BitrateCtrl  = 0x050D0831u,  // 0 ===> SetMpeg2BitrateCtrl 
        GetMpeg2VbrQmin  = 0x050E0830u,  // 0 ===> GetMpeg2VbrQmin 
        SetMpeg2VbrQmin  = 0x050E0831u,  // 0 ===> SetMpeg2VbrQmin 
        GetMpeg2VbrQmax  = 0x050F0830u,  // 0 ===> GetMpeg2VbrQmax 
        SetMpeg2VbrQmax  = 0x050F0831u,  // 0 ===> SetMpeg2VbrQmax 
        GetMpeg2Bweight  = 0x05100830u,  // 0 ===> GetMpeg2Bweight 
        SetMpeg2Bweight  = 0x05100831u,  // 0 ===> SetMpeg2Bweight 
        GetMpeg2PreFilter  = 0x05110830u,  // 0 ===> GetMpeg2PreFilter 
        SetMpeg2PreFilter  = 0x05110831u,  // 0 ===> SetMpeg2PreFilter 
        GetMpeg2HorzFilter  = 0x05120830u,  // 0 ===> GetMpeg2HorzFilter 
        SetMpeg2HorzFilter  = 0x05120831u,  // 0 ===> SetMpeg2HorzFilter 
        GetMpeg2NoiseFilterGain  = 0x05130830u,  // 0 ===> GetMpeg2NoiseFilterGain 
        SetMpeg2NoiseFilterGain  = 0x05130831u,  // 0 ===> SetMpeg2NoiseFilterGain 
        GetMpeg2NoiseFilterCritScale  = 0x05140830u,  // 0 ===> GetMpeg2NoiseFilterCritScale 
        SetMpeg2NoiseFilterCritScale  = 0x05140831u,  // 0 ===> SetMpeg2NoiseFilterCritScale 
        GetMpeg2VbrMaxbrKbps  = 0x05150830u,  // 0 ===> GetMpeg2VbrMaxbrKbps 
        SetMpeg2VbrMaxbrKbps  = 0x05150831u,  // 0 ===> SetMpeg2VbrMaxbrKbps 
        GetMpeg2IfrmQuality  = 0x05160830u,  // 0 ===> GetMpeg2IfrmQuality 
        SetMpeg2IfrmQuality  = 0x05160831u,  // 0 ===> SetMpeg2IfrmQuality 
        /// <summary>
        /// Four members share the upper half 0x0600, ordered by their low 16 bits: Void Get 0x0030,
        /// Flag Set 0x0031, then the plain Get 0x0830 and Set 0x0831. As numbers they are
        /// 100663344, 100663345, 100665392 and 100665393.
        /// </summary>
        GetMpeg4CurrentParamsVoid  = 0x06000030u,  // 0 ===> GetMpeg4CurrentParamsVoid 
        SetMpeg4CurrentParamsFlag  = 0x06000031u,  // 0 ===> SetMpeg4CurrentParamsFlag 
        GetMpeg4CurrentParams  = 0x06000830u,  // 0 ===> GetMpeg4CurrentParams 
        SetMpeg4CurrentParams  = 0x06000831u,  // 0 ===> SetMpeg4CurrentParams 
        GetMpeg4Name  = 0x06021030u,  // 0 ===> GetMpeg4Name 
        SetMpeg4Name  = 0x06021031u,  // 0 ===> SetMpeg4Name 
        /// <summary>
        /// This is a Set-before-Get pair under 0x0603. SetMpeg4GetVcsMpeg4Params carries 0x00 and
        /// GetMpeg4GetVcsMpeg4Params carries 0x0C, so the Get is 3071 above the Set.
        /// </summary>
        SetMpeg4GetVcsMpeg4Params  = 0x06030031u,  // 0 ===> SetMpeg4GetVcsMpeg4Params 
        GetMpeg4GetVcsMpeg4Params  = 0x06030C30u,  // 0 ===> GetMpeg4GetVcsMpeg4Params 
        GetMpeg4IntraFrameDistance  = 0x06040830u,  // 0 ===> GetMpeg4IntraFrameDistance 
        SetMpeg4IntraFrameDistance  = 0x06040831u,  // 0 ===> SetMpeg4IntraFrameDistance 
        /// <summary>
        /// The Get carries 0x00 and the Set carries 0x08 under the upper half 0x0605. The Set is
        /// therefore 0x0831 − 0x0030 = 0x0801 = 2049 above the Get rather than 1.
        /// </summary>
        GetMpeg4IntraFrameRequest  = 0x06050030u,  // 0 ===> GetMpeg4IntraFrameRequest 
        SetMpeg4IntraFrameRequest  = 0x06050831u,  // 0 ===> SetMpeg4IntraFrameRequest 
        SetMpeg4FrameSkipRatioULong  = 0x06060831u,  // 0 ===> SetMpeg4FrameSkipRatioULong 
        GetMpeg4BandwidthKbps  = 0x06070830u,  // 0 ===> GetMpeg4BandwidthKbps 
        SetMpeg4BandwidthKbps  = 0x06070831u,  // 0 ===> SetMpeg4BandwidthKbps 
        GetMpeg4Resolution  = 0x06080830u,  // 0 ===> GetMpeg4Resolution 
        SetMpeg4Resolution  = 0x06080831u,  // 0 ===> SetMpeg4Resolution 
        GetMpeg4IFrameQuant  = 0x060A0830u,  // 0 ===> GetMpeg4IFrameQuant 
        SetMpeg4IFrameQuant  = 0x060A0831u,  // 0 ===> SetMpeg4IFrameQuant 
        GetMpeg4PFrameQuant  = 0x060B0830u,  // 0 ===> GetMpeg4PFrameQuant 
        SetMpeg4PFrameQuant  = 0x060B0831u,  // 0 ===> SetMpeg4PFrameQuant 
        GetMpeg4ScaleNtsc  = 0x060D0830u,  // 0 ===> GetMpeg4ScaleNtsc 
        SetMpeg4ScaleNtsc  = 0x060D0831u,  // 0 ===> SetMpeg4ScaleNtsc 
        /// <summary>
        /// This is the only member whose top byte is 0x07: 0x0700 × 65536 + 0x0130 = 117440512 +
        /// 304 = 117440816.
        /// </summary>
        GetVideoOutStandard  = 0x07000130u,  // 0 ===> GetVideoOutStandard 
        SetVideoOutStandard  = 0x07000131u,  // 0 ===> SetVideoOutStandard 
        /// <summary>
        /// The 0x08 block holds TriUserTask at 0x0800 to 0x0804, then Osd, BoardReset and
        /// DecoderMode at 0x0810 to 0x0812. GetTriUserTaskOnoff is 2048 × 65536 + 48 = 134217776.
        /// </summary>
        GetTriUserTaskOnoff  = 0x08000030u,  // 0 ===> GetTriUserTaskOnoff 
        SetTriUserTaskOnoff  = 0x08000031u,  // 0 ===> SetTriUserTaskOnoff 
        GetTriUserTaskVidResolution  = 0x08010830u,  // 0 ===> GetTriUserTaskVidResolution 
        SetTriUserTaskVidResolution  = 0x08010831u,  // 0 ===> SetTriUserTaskVidResolution 
        GetTriUserTaskDbgOutput  = 0x08020030u,  // 0 ===> GetTriUserTaskDbgOutput 
        SetTriUserTaskDbgOutput  = 0x08020031u,  // 0 ===> SetTriUserTaskDbgOutput 
        GetTriUserTaskParam  = 0x08030C30u,  // 0 ===> GetTriUserTaskParam 
        SetTriUserTaskParam  = 0x08030C31u,  // 0 ===> SetTriUserTaskParam 
        GetTriUserTaskData  = 0x08040C30u,  // 0 ===> GetTriUserTaskData 
        SetTriUserTaskData  = 0x08040C31u,  // 0 ===> SetTriUserTaskData 
        GetEnableOsd  = 0x08100130u,  // 0 ===> GetEnableOsd 
        SetEnableOsd  = 0x08100131u,  // 0 ===> SetEnableOsd 
        SetBoardReset  = 0x08110031u,  // 0 ===> SetBoardReset 
        GetDecoderMode  = 0x08120130u,  // 0 ===> GetDecoderMode 
        SetDecoderMode  = 0x08120131u,  // 0 ===> SetDecoderMode 
        /// <summary>
        /// The 0x09 block starts here, again Set before Get. SetHdMaxNumberOfPartitions is
        /// 0x09000031 = 150994993 and GetHdMaxNumberOfPartitions is 0x09000830 = 150997040.
        /// </summary>
        SetHdMaxNumberOfPartitions  = 0x09000031u,  // ===> SetHdMaxNumberOfPartitions                                    
        GetHdMaxNumberOfPartitions  = 0x09000830u,  // ===> GetHdMaxNumberOfPartitions
        GetHdPartitionFileInfo  = 0x09010C30u,  // ===> GetHdPartitionFileInfo
        GetHdReplayStart  = 0x09020430u,  // ===> GetHdReplayStart
        SetHdReplayStart  = 0x09020431u,  // ===> SetHdReplayStart
        GetHdReplayStop  = 0x09030030u,  // ===> GetHdReplayStop
        SetHdReplayStop  = 0x09030031u,  // ===> SetHdReplayStop
        /// <summary>
        /// Both members of this pair carry 0x0C, so they differ by 1 as usual. The ReplaySeekTime
        /// pair at 0x0905 has the same layout.
        /// </summary>
        GetHdReplayStopTime  = 0x09040C30u,  // ===> GetHdReplayStopTime
        SetHdReplayStopTime  = 0x09040C31u,  // ===> SetHdReplayStopTime
        GetHdReplaySeekTime  = 0x09050C30u,  // ===> GetHdReplaySeekTime
        SetHdReplaySeekTime  = 0x09050C31u,  // ===> SetHdReplaySeekTime
        GetHdReplaySeekIframe  = 0x09070430u,  // ===> GetHdReplaySeekIframe
        SetHdReplaySeekIframe  = 0x09070431u,  // ===> SetHdReplaySeekIframe
        GetHdRecordingActive  = 0x09080030u,    // ===> GetHdRecordingActive
        SetHdRecordingActive  = 0x09080031u,    // ===> SetHdRecordingActive
        SetHdMaxSlicesPerTrack  = 0x090A0031u,  // ===> SetHdMaxSlicesPerTrack
        GetHdMaxSlicesPerTrack  = 0x090A0830u,  // ===> GetHdMaxSlicesPerTrack
        GetHdPartitionProp  = 0x090B0C30u,  // ===> GetHdPartitionProp
        SetHdPartitionProp  = 0x090B0C31u,  // ===> SetHdPartitionProp
        GetHdPartitionGeo  = 0x090D0C30u,  // ===> GetHdPartitionGeo
        SetHdPartitionGeo  = 0x090D0C31u,  // ===> SetHdPartitionGeo
        GetHdRecorderTimetable  = 0x090E0C30u,  // ===> GetHdRecorderTimetable
        SetHdRecorderTimetable  = 0x090E0C31u,  // ===> SetHdRecorderTimetable
        GetHdRecorderHolidays  = 0x090F0C30u,  // ===> GetHdRecorderHolidays
        SetHdRecorderHolidays  = 0x090F0C31u,  // ===> SetHdRecorderHolidays
        GetHdAlarmTimetable  = 0x09100C30u,  // ===> GetHdAlarmTimetable
        SetHdAlarmTimetable  = 0x09100C31u,  // ===> SetHdAlarmTimetable
        GetHdAlarmHolidays  = 0x09110C30u,  // ===> GetHdAlarmHolidays
        SetHdAlarmHolidays  = 0x09110C31u,  // ===> SetHdAlarmHolidays
        GetHdAlarmPostSec  = 0x09120830u,  // ===> GetHdAlarmPostSec
        SetHdAlarmPostSec  = 0x09120831u,  // ===> SetHdAlarmPostSec
        GetHdMgrStart  = 0x09130030u,  // ===> GetHdMgrStart
        SetHdMgrStart  = 0x09130031u,  // ===> SetHdMgrStart
        GetHdMgrStop  = 0x09140030u,  // ===> GetHdMgrStop
        SetHdMgrStop  = 0x09140031u,  // ===> SetHdMgrStop
        GetHdMgrSignalAlarm  = 0x09150030u,  // ===> GetHdMgrSignalAlarm
        /// <summary>
        /// The Get carries 0x00 and the Set carries 0x08, giving 152371248 and 152373297, 2049
        /// apart. This is the same offset as the Mpeg4 intra-frame request pair.
        /// </summary>
        SetHdMgrSignalAlarm  = 0x09150831u,  // ===> SetHdMgrSignalAlarm
        GetHdAlarmMotion  = 0x09160030u,  // ===> GetHdAlarmMotion
        SetHdAlarmMotion  = 0x09160031u,  // ===> SetHdAlarmMotion
        GetHdAlarmInput  = 0x09170030u,  // ===> GetHdAlarmInput
        SetHdAlarmInput  = 0x09170031u,  // ===> SetHdAlarmInput
        GetHdAlarmPraeSec  = 0x09180830u,  // ===> GetHdAlarmPraeSec
        SetHdAlarmPraeSec  = 0x09180831u,  // ===> SetHdAlarmPraeSec
        /// <summary>
        /// Three members share 0x0919: this Void Set at 0x0031, a Get at 0x0830 and an Octets Get
        /// at 0x0C30. The two Gets differ only in their second byte, by 0x0400 = 1024.
        /// </summary>
        SetHdMaxAlarmTracksPerPartitionVoid  = 0x09190031u,  // ===> SetHdMaxAlarmTracksPerPartitionVoid
        GetHdMaxAlarmTracksPerPartition  = 0x09190830u,  // ===> GetHdMaxAlarmTracksPerPartition
        GetHdMaxAlarmTracksPerPartitionOctets  = 0x09190C30u,  // ===> GetHdMaxAlarmTracksPerPartitionOctets
        /// <summary>
        /// The Get carries 0x00 and the Set carries 0x0C under 0x091B, so the Set is 0x0C31 −
        /// 0x0030 = 3073 above the Get.
        /// </summary>
        GetHdWriteTransparentData  = 0x091B0030u,  // ===> GetHdWriteTransparentData
        SetHdWriteTransparentData  = 0x091B0C31u,  // ===> SetHdWriteTransparentData
        GetHdReplayPartitionEventInfo  = 0x091C0C30u,  // ===> GetHdReplayPartitionEventInfo
        SetHdReplayPartitionEventInfo  = 0x091C0C31u,  // ===> SetHdReplayPartitionEventInfo
        GetHdFileInfo  = 0x091D0C30u,  // ===> GetHdFileInfo
        SetHdFileInfo  = 0x091D0C31u,  // ===> SetHdFileInfo
        /// <summary>
        /// The Set carries 0x00 and the Get carries 0x0C under 0x091E, so the Get is 3071 above the
        /// Set. This is the same gap as the MacAddress pair.
        /// </summary>
        SetHdReloadPartitionFileInfo  = 0x091E0031u,  // ===> SetHdReloadPartitionFileInfo
        GetHdReloadPartitionFileInfo  = 0x091E0C30u,  // ===> GetHdReloadPartitionFileInfo
        GetHdReplayEventInfo  = 0x091F0C30u,  // ===> GetHdReplayEventInfo
        SetHdReplayEventInfo  = 0x091F0C31u,  // ===> SetHdReplayEventInfo
        GetHdPrintLog  = 0x09230030u,  // ===> GetHdPrintLog
        SetHdPrintLog  = 0x09230031u,  // ===> SetHdPrintLog
        GetWatermark  = 0x09240130u,  // ===> GetWatermark
        SetWatermark  = 0x09240131u,  // ===> SetWatermark
        GetContrastAlarmVal  = 0x09250130u,  // ===> GetContrastAlarmVal
        SetContrastAlarmVal  = 0x09250131u,  // ===> SetContrastAlarmVal
        GetContrastAlarmStateFlag  = 0x09260030u,  // ===> GetContrastAlarmStateFlag
        GetRelaisFollowContrastAlarm  = 0x09270030u,  // ===> GetRelaisFollowContrastAlarm
        SetRelaisFollowContrastAlarm  = 0x09270031u,  // ===> SetRelaisFollowContrastAlarm
        GetHdTimeRecordingIntraOnly  = 0x09280130u,  // ===> GetHdTimeRecordingIntraOnly
        SetHdTimeRecordingIntraOnly  = 0x09280131u,  // ===> SetHdTimeRecordingIntraOnly
        GetHdAlarmRecordingIntraOnly  = 0x09290130u,  // ===> GetHdAlarmRecordingIntraOnly
        SetHdAlarmRecordingIntraOnly  = 0x09290131u,  // ===> SetHdAlarmRecordingIntraOnly
        GetVidInBrightness  = 0x092A0130u,  // ===> GetVidInBrightness
        SetVidInBrightness  = 0x092A0131u,  // ===> SetVidInBrightness
        GetVidInContrast  = 0x092B0130u,  // ===> GetVidInContrast
        SetVidInContrast  = 0x092B0131u,  // ===> SetVidInContrast
        GetVidInSaturation  = 0x092C0130u,  // ===> GetVidInSaturation
        SetVidInSaturation  = 0x092C0131u,  // ===> SetVidInSaturation
        GetEthLink  = 0x092D0130u,  // ===> GetEthLink
        SetEthLink  = 0x092D0131u,  // ===> SetEthLink
        GetDecShowFreeze  = 0x092E0130u,  // ===> GetDecShowFreeze
        SetDecShowFreeze  = 0x092E0131u,  // ===> SetDecShowFreeze
        /// <summary>
        /// The three stamp-string pairs at 0x092F to 0x0931 carry 0x10. The StampAttr pairs at
        /// 0x0933 to 0x0938 below carry 0x0C, so a string and its attribute member never share an
        /// upper half.
        /// </summary>
        GetStampDecFreezeString  = 0x092F1030u,  // ===> GetStampDecFreezeString
        SetStampDecFreezeString  = 0x092F1031u,  // ===> SetStampDecFreezeString
        GetStampEncNoVideoString  = 0x09301030u,  // ===> GetStampEncNoVideoString
        SetStampEncNoVideoString  = 0x09301031u,  // ===> SetStampEncNoVideoString
        GetStampNoLinkString  = 0x09311030u,  // ===> GetStampNoLinkString
        SetStampNoLinkString  = 0x09311031u,  // ===> SetStampNoLinkString
        GetMpegAudioSamplingFreq  = 0x09320830u,  // ===> GetMpegAudioSamplingFreq
        SetMpegAudioSamplingFreq  = 0x09320831u,  // ===> SetMpegAudioSamplingFreq
        GetStampAttrDecFreeze  = 0x09330C30u,  // ===> GetStampAttrDecFreeze
        SetStampAttrDecFreeze  = 0x09330C31u,  // ===> SetStampAttrDecFreeze
        GetStampAttrEncNoVideo  = 0x09340C30u,  // ===> GetStampAttrEncNoVideo
        SetStampAttrEncNoVideo  = 0x09340C31u,  // ===> SetStampAttrEncNoVideo
        GetStampAttrNoLink  = 0x09350C30u,  // ===> GetStampAttrNoLink
        SetStampAttrNoLink  = 0x09350C31u,  // ===> SetStampAttrNoLink
        GetStampAttrName  = 0x09360C30u,  // ===> GetStampAttrName
        SetStampAttrName  = 0x09360C31u,  // ===> SetStampAttrName
        GetStampAttrTime  = 0x09370C30u,  // ===> GetStampAttrTime
        SetStampAttrTime  = 0x09370C31u,  // ===> SetStampAttrTime
        GetStampAttrAlarm  = 0x09380C30u,  // ===> GetStampAttrAlarm
        SetStampAttrAlarm  = 0x09380C31u,  // ===> SetStampAttrAlarm
        GetLogo  = 0x09390130u,  // ===> GetLogo
        SetLogo  = 0x09390131u,  // ===> SetLogo
        GetHdSupportMpeg2IfrmRecording  = 0x093A0030u,  // ===> GetHdSupportMpeg2IfrmRecording
        SetHdSupportMpeg2IfrmRecording  = 0x093A0031u,  // ===> SetHdSupportMpeg2IfrmRecording
        GetHdMpeg2Active  = 0x093B0030u,  // ===> GetHdMpeg2Active
        SetHdMpeg2Active  = 0x093B0031u,  // ===> SetHdMpeg2Active
        GetHdMpeg4Active  = 0x093C0030u,  // ===> GetHdMpeg4Active
        SetHdMpeg4Active  = 0x093C0031u,  // ===> SetHdMpeg4Active
        GetSummertime  = 0x094D0030u,  // ===> GetSummertime
        SetSummertime  = 0x094D0031u,  // ===> SetSummertime
        GetSyslogHostStr  = 0x09501030u,  // ===> GetSyslogHostStr
        SetSyslogHostStr  = 0x09501031u,  // ===> SetSyslogHostStr
        /// <summary>
        /// The Udp members take the upper halves 0x0951 to 0x0953. ReorderDepth and Burst carry
        /// 0x08, and Tos carries 0x01.
        /// </summary>
        GetUdpRxReorderDepth = 0x09510830u, // ===> GetUdpRxReorderDepth
        SetUdpRxReorderDepth = 0x09510831u, // ===> SetUdpRxReorderDepth
        GetUdpTxBurst = 0x09520830u, // ===> GetUdpTxBurst
        SetUdpTxBurst = 0x09520831u, // ===> SetUdpTxBurst
        GetUdpTxTos = 0x09530130u,  // ===> GetUdpTxTos
        SetUdpTxTos = 0x09530131u,  // ===> SetUdpTxTos
        GetLocalHttpPort = 0x09540230u, // ===> GetLocalHttpPort
        SetLocalHttpPort = 0x09540231u, // ===> SetLocalHttpPort
        GetAutodetectReplyGroup = 0x09560830u, // ===> GetAutodetectReplyGroup
        SetAutodetectReplyGroup = 0x09560831u, // ===> SetAutodetectReplyGroup
        GetUnsolicitedAutodetectReplyTime = 0x09570830u, // ===> GetUnsolicitedAutodetectReplyTime
        SetUnsolicitedAutodetectReplyTime = 0x09570831u, // ===> SetUnsolicitedAutodetectReplyTime
        GetDecDisplaySource = 0x09580830u, // ===> GetDecDisplaySource
        SetDecDisplaySource = 0x09580831u, // ===> SetDecDisplaySource
        GetDecRecordingPartition = 0x09590830u, // ===> GetDecRecordingPartition
        SetDecRecordingPartition = 0x09590831u, // ===> SetDecRecordingPartition
        GetHdReplayFastIntraDelay = 0x095E0830u, // ===> GetHdReplayFastIntraDelay
        SetHdReplayFastIntraDelay = 0x095E0831u, // ===> SetHdReplayFastIntraDelay
        GetIgmpReportDistance = 0x09600830u, // ===> GetIgmpReportDistance
        SetIgmpReportDistance = 0x09600831u, // ===> SetIgmpReportDistance
        GetSendMotionInfo = 0x09620830u,  // ===> GetSendMotionInfo
        SetSendMotionInfo = 0x09620831u,  // ===> SetSendMotionInfo
        GetHdReplayLive = 0x09630830u,  // ===> GetHdReplayLive
        SetHdReplayLive = 0x09630831u,  // ===> SetHdReplayLive
        GetVideoinStd = 0x09640130u,  // ===> GetVideoinStd
        SetVideoinStd = 0x09640131u,  // ===> SetVideoinStd
        GetRamRecording = 0x09650830u,  // ===> GetRamRecording
        SetRamRecording = 0x09650831u,  // ===> SetRamRecording
        GetDiscoverPort  = 0x09760230u,  // ===> GetDiscoverPort
        SetDiscoverPort  = 0x09760231u,  // ===> SetDiscoverPort
        GetHdLowLevelAccess  = 0x09780C30u,  // ===> GetHdLowLevelAccess
        GetDebugPrintId  = 0x09790030u,  // ===> GetDebugPrintId
        SetDebugPrintId  = 0x09790031u,  // ===> SetDebugPrintId
        GetDebugPrintStr  = 0x097A0030u,  // ===> GetDebugPrintStr
        SetDebugPrintStr  = 0x097A0031u,  // ===> SetDebugPrintStr
        GetOemDeviceNameString  = 0x097C1030u,  // ===> GetOemDeviceNameString
        GetOemExtIdOctet  = 0x097D0130u,  // ===> GetOemExtIdOctet
        GetVideoCurrentParamsCodnbr  = 0x09820830u,  // ===> GetVideoCurrentParamsCodnbr
        SetVideoCurrentParamsCodnbr  = 0x09820831u,  // ===> SetVideoCurrentParamsCodnbr
        /// <summary>
        /// The table member at 0x0987 carries 0x0C, and the single-value member at 0x0988 carries
        /// 0x04. They are adjacent numbers with different second bytes.
        /// </summary>
        GetDayLightSaveTimeTable  = 0x09870C30u,  // ===> GetDayLightSaveTimeTable
        SetDayLightSaveTimeTable  = 0x09870C31u,  // ===> SetDayLightSaveTimeTable
        GetDayLightSaveTime  = 0x09880430u,  // ===> GetDayLightSaveTime
        SetDayLightSaveTime  = 0x09880431u,  // ===> SetDayLightSaveTime
        /// <summary>
        /// The layout-list Get (0x09A1) has no Set beside it, while the layout pair at 0x09A2 has
        /// both. The later GetDecoderLayoutList2 and GetDecoderLayout2 at 0xE22E and 0xE22F are
        /// separate codes, not offsets of these.
        /// </summary>
        GetDecoderLayoutList  = 0x09A10C30u,  // ===> GetDecoderLayoutList
        GetDecoderLayout  = 0x09A20C30u,  // ===> GetDecoderLayout
        SetDecoderLayout  = 0x09A20C31u,  // ===> SetDecoderLayout
        GetAppOptionUnitId  = 0x09E11030u,  // ===> GetAppOptionUnitId
        GetAppOptionSet  = 0x09E21030u,  // ===> GetAppOptionSet
        SetAppOptionSet  = 0x09E21031u,  // ===> SetAppOptionSet
        GetBootState  = 0x09E30830u,  // ===> GetBootState
        GetEapIdentity  = 0x09EA1030u,  // ===> GetEapIdentity
        SetEapIdentity  = 0x09EA1031u,  // ===> SetEapIdentity
        GetEapEnable  = 0x09EB0130u,  // ===> GetEapEnable
        SetEapEnable  = 0x09EB0131u,  // ===> SetEapEnable
        GetEapPassword  = 0x09EC1030u,  // ===> GetEapPassword
        SetEapPassword  = 0x09EC1031u,  // ===> SetEapPassword
        /// <summary>
        /// The 0x0A block starts here. GetTime is 0x0A0F × 65536 + 3120 = 168755200 + 3120 =
        /// 168758320.
        /// </summary>
        GetTime  = 0x0A0F0C30u,  // ===> GetTime
        SetTime  = 0x0A0F0C31u,  // ===> SetTime
        GetSnmpTrapList  = 0x0A110C30u,  // ===> GetSnmpTrapList
        SetSnmpTrapList  = 0x0A110C31u,  // ===> SetSnmpTrapList
        GetSnmpServerPort  = 0x0A250230u,  // ===> GetSnmpServerPort
        SetSnmpServerPort  = 0x0A250231u,  // ===> SetSnmpServerPort
        GetKbdConfigCamera  = 0x0A310C30u,  // ===> GetKbdConfigCamera
        SetKbdConfigCamera  = 0x0A310C31u,  // ===> SetKbdConfigCamera
        GetKbdConfigMonitor  = 0x0A320C30u,  // ===> GetKbdConfigMonitor
        SetKbdConfigMonitor  = 0x0A320C31u,  // ===> SetKbdConfigMonitor
        GetKbdConnectParams  = 0x0A330C30u,  // ===> GetKbdConnectParams
        SetKbdConnectParams  = 0x0A330C31u,  // ===> SetKbdConnectParams
        GetKbdPasswordCamera  = 0x0A341030u,  // ===> GetKbdPasswordCamera
        SetKbdPasswordCamera  = 0x0A341031u,  // ===> SetKbdPasswordCamera
        GetKbdConfigSalvo  = 0x0A3E0C30u,  // ===> GetKbdConfigSalvo
        SetKbdConfigSalvo  = 0x0A3E0C31u,  // ===> SetKbdConfigSalvo
        GetKbdPassword  = 0x0A691030u,  // ===> GetKbdPassword
        SetKbdPassword  = 0x0A691031u,  // ===> SetKbdPassword
        GetKbdTimeout  = 0x0A6A0430u,  // ===> GetKbdTimeout
        SetKbdTimeout  = 0x0A6A0431u,  // ===> SetKbdTimeout
        GetSerialNumber  = 0x0AE71030u,  // ===> GetSerialNumber
        GetProductName  = 0x0AEA1030u,  // ===> GetProductName
        GetDeviceTypeIds  = 0x0B070C30u,  // ===> GetDeviceTypeIds
        GetSnmpWriteCommunity  = 0x0B171030u,  // ===> GetSnmpWriteCommunity
        SetSnmpWriteCommunity  = 0x0B171031u,  // ===> SetSnmpWriteCommunity
        GetDnsServerIpString  = 0x0B491030u,  // ===> GetDnsServerIpString
        SetDnsServerIpString  = 0x0B491031u,  // ===> SetDnsServerIpString
        GetCapabilities  = 0x0B600C30u,  // ===> GetCapabilities
        GetSecurityCoprocVersion  = 0x0B930830u,  // ===> GetSecurityCoprocVersion
        GetKbdConfigCameraStr  = 0x0BA30C30u,  // ===> GetKbdConfigCameraStr
        SetKbdConfigCameraStr  = 0x0BA30C31u,  // ===> SetKbdConfigCameraStr
        GetKbdConfigMonitorStr  = 0x0BA40C30u,  // ===> GetKbdConfigMonitorStr
        SetKbdConfigMonitorStr  = 0x0BA40C31u,  // ===> SetKbdConfigMonitorStr
        /// <summary>
        /// This member is 0x0BA8 × 65536 + 4144 = 195559424 + 4144 = 195563568.
        /// </summary>
        GetSystemDateTimeV2  = 0x0BA81030u,  // ===> GetSystemDateTimeV2
        SetSystemDateTimeV2  = 0x0BA81031u,  // ===> SetSystemDateTimeV2
        GetAdvancedUserOptions  = 0x0BD90C30u,  // // ===> GetAdvancedUserOptions
        GetAdvancedUserSettings  = 0x0BDA0C30u,  // // ===> GetAdvancedUserSettings
        SetAdvancedUserSettings  = 0x0BDA0C31u,  // // ===> SetAdvancedUserSettings
        GetAdvancedUserSettingsList  = 0x0BDC0C30u,  // ===> GetAdvancedUserSettingsList
        GetUserAuthenticationMode  = 0x0BE30C30u,  // ===> GetUserAuthenticationMode
        SetUserAuthenticationMode  = 0x0BE30C31u,  // ===> SetUserAuthenticationMode
        GetCommercialTypeNumber  = 0x0BE71030u,  // ===> GetCommercialTypeNumber
        GetCertificate  = 0x0BE90C30u,  // ===> GetCertificate
        SetCertificate  = 0x0BE90C31u,  // ===> SetCertificate
        GetCertificateOptions  = 0x0BEA0C30u,  // ===> GetCertificateOptions
        GetCertificateList  = 0x0BEB0C30u,  // ===> GetCertificateList
        SetCertificateRequest  = 0x0BEC0C31u,  // ===> SetCertificateRequest
        GetCertificateRequestOptions  = 0x0BED0C30u,  // ===> GetCertificateRequestOptions
        /// <summary>
        /// Every member has an explicit initializer, so declaration order changes no value.
        /// GetCertificateUsageOptions (0x0BF3) is listed before GetCertificateUsage (0x0BF2)
        /// without effect. Enum.GetValues returns members sorted by unsigned value, not in
        /// declaration order.
        /// </summary>
        GetCertificateUsageOptions  = 0x0BF30C30u,  // ===> GetCertificateUsageOptions
        GetCertificateUsage  = 0x0BF20C30u,  // ===> GetCertificateUsage
        SetCertificateUsage  = 0x0BF20C31u,  // ===> SetCertificateUsage
        GetSnmpServerMode = 0x0C4E0130u,  // 0 ===> GetSnmpServerMode
        SetSnmpServerMode = 0x0C4E0131u,  // 0 ===> SetSnmpServerMode
        GetSnmpUserProfile = 0x0C4F0C30u,  // 0 ===> GetSnmpUserProfile
        SetSnmpUserProfile = 0x0C4F0C31u,  // 0 ===> SetSnmpUserProfile
        GetAccessProtectionEnforcementFlag = 0x0C670030u,  // ===> GetAccessProtectionEnforcementFlag 
        SetAccessProtectionEnforcementFlag = 0x0C670031u,  // ===> SetAccessProtectionEnforcementFlag 
        GetDisablePasswordPolicyFlag = 0x0C880030u,  // 0 ===> GetDisablePasswordPolicyFlag 
        SetDisablePasswordPolicyFlag = 0x0C880031u,  // 0 ===> SetDisablePasswordPolicyFlag 
        /// <summary>
        /// The ConfigSealing members take 0x0C8A (Val-style, 0x01) and 0x0C8C (status, 0x0C).
        /// </summary>
        GetConfigSealingEnabled  = 0x0C8A0130u,  // 0 ===> GetConfigSealingEnabled 
        SetConfigSealingEnabled  = 0x0C8A0131u,  // 0 ===> SetConfigSealingEnabled 
        GetConfigSealingStatus  = 0x0C8C0C30u,  // 0 ===> GetConfigSealingStatus  
        /// <summary>
        /// This member is 0x0CDA × 65536 + 5168 = 215613440 + 5168 = 215618608. It is the largest
        /// value in the list with the 0x14 second byte below int.MaxValue.
        /// </summary>
        GetHostname  = 0x0CDA1430u,  // 0 ===> GetHostname
        SetHostname  = 0x0CDA1431u,  // 0 ===> SetHostname
        GetSnmpV3EngineId = 0x0D101030u,  // 0 ===> GetSnmpV3EngineId 
        SetSnmpV3EngineId = 0x0D101031u,  // 0 ===> SetSnmpV3EngineId 
        /// <summary>
        /// This is the last member, both in value and in list order, that fits in a signed int:
        /// 0x2E080130 = 772276528. Everything after it is above 2147483647.
        /// </summary>
        GetMonitorTestPattern  = 0x2E080130u,  // ===> GetMonitorTestPattern 
        SetMonitorTestPattern  = 0x2E080131u,  // ===> SetMonitorTestPattern 
        /// <summary>
        /// The value 0xD0271430 is 3492222000. An unchecked cast to int yields −802745296, and a
        /// checked cast throws OverflowException, so these codes should stay in uint or long when
        /// converted.
        /// </summary>
        GetTimeZoneString  = 0xD0271430u,  // ===> GetTimeZoneString 
        SetTimeZoneString  = 0xD0271431u,  // ===> SetTimeZoneString 
        GetDeviceIpAddress  = 0xD0520C30u,  // ===> GetDeviceIpAddress 
        SetDeviceIpAddress  = 0xD0520C31u,  // ===> SetDeviceIpAddress 
        /// <summary>
        /// The 0xE2 block runs from 0xE201 to 0xE256. GetShowMetadata is 3791716400, which an
        /// unchecked cast to int turns into −503250896.
        /// </summary>
        GetShowMetadata  = 0xE2010030u,  // ===> GetShowMetadata 
        SetShowMetadata  = 0xE2010031u,  // ===> SetShowMetadata 
        GetLatency  = 0xE2020430u,  // ===> GetLatency 
        SetLatency  = 0xE2020431u,  // ===> SetLatency 
        GetCameoAspectRatio  = 0xE2030130u,  // ===> GetCameoAspectRatio 
        SetCameoAspectRatio  = 0xE2030131u,  // ===> SetCameoAspectRatio 
        GetAutomaticDisplayResolutionChange  = 0xE2040030u,  // ===> GetAutomaticDisplayResolutionChange 
        SetAutomaticDisplayResolutionChange  = 0xE2040031u,  // ===> SetAutomaticDisplayResolutionChange 
        GetAutomaticDisplayResolutionChangeExt  = 0xE2050130u,  // ===> GetAutomaticDisplayResolutionChangeExt 
        SetAutomaticDisplayResolutionChangeExt  = 0xE2050131u,  // ===> SetAutomaticDisplayResolutionChangeExt 
        GetSwapMonitor  = 0xE2070C30u,  // ===> GetSwapMonitor 
        SetSwapMonitor  = 0xE2070C31u,  // ===> SetSwapMonitor 
        GetCameoDistance  = 0xE2090430u,  // ===> GetCameoDistance 
        SetCameoDistance  = 0xE2090431u,  // ===> SetCameoDistance 
        GetReconnect = 0xE20A0430u, // ===> GetReconnect
        SetReconnect = 0xE20A0431u, // ===> SetReconnect
        GetMaxTiles  = 0xE20B0430u,  // ===> GetMaxTiles 
        SetMaxTiles  = 0xE20B0431u,  // ===> SetMaxTiles 
        /// <summary>
        /// GetVideoZoomMode (0xE20C0430) and GetConnectUrl (0xE20C1030) share the upper half 0xE20C
        /// but have unrelated names. They differ by 0x0C00 = 3072, so only the full value tells
        /// them apart.
        /// </summary>
        GetVideoZoomMode  = 0xE20C0430u,  // ===> GetVideoZoomMode 
        SetVideoZoomMode  = 0xE20C0431u,  // ===> SetVideoZoomMode 
        GetConnectUrl = 0xE20C1030u,  // ===> GetConnectUrl
        SetConnectUrl = 0xE20C1031u,  // ===> SetConnectUrl
        GetMonitorInfo  = 0xE20D0C30u,  // ===> GetMonitorInfo 
        /// <summary>
        /// The members without a Get or Set prefix still follow the low-byte pattern.
        /// NotifyVideoOutputStatus ends in 0x30, and LoadFavorite, SaveFavorite,
        /// DisconnectAllMonitors, DeleteConfig, the Connect members and SendTransparentData end in
        /// 0x31.
        /// </summary>
        NotifyVideoOutputStatus  = 0xE20E0C30u,  // ===> NotifyVideoOutputStatus 
        GetMonitorPowerMode  = 0xE20F0430u,  // ===> GetMonitorPowerMode 
        SetMonitorPowerMode  = 0xE20F0431u,  // ===> SetMonitorPowerMode 
        GetDebugMode  = 0xE2100430u,  // ===> GetDebugMode 
        SetDebugMode  = 0xE2100431u,  // ===> SetDebugMode 
        GetKbdConnectCamera  = 0xE2110C30u,  // ===> GetKbdConnectCamera 
        SetKbdConnectCamera  = 0xE2110C31u,  // ===> SetKbdConnectCamera 
        GetKbdConnectSalvo  = 0xE2120C30u,  // ===> GetKbdConnectSalvo 
        SetKbdConnectSalvo  = 0xE2120C31u,  // ===> SetKbdConnectSalvo 
        SetKbdLayoutStep  = 0xE2130C31u,  // ===> SetKbdLayoutStep 
        GetSecurityExceptions  = 0xE2140430u,  // 0 ===> GetSecurityExceptions
        SetSecurityExceptions  = 0xE2140431u,  // 0 ===> SetSecurityExceptions
        /// <summary>
        /// From here several members in the 0xE2 block stand alone with only a Set value: SetPTZIF,
        /// SetFreezeMode, SetActiveTile, SetInfoOverlayMode and SetFullscreenTile.
        /// </summary>
        SetPTZIF  = 0xE2150C31u,  // ===> SetPTZIF 
        SetFreezeMode  = 0xE2160C31u,  // ===> SetFreezeMode 
        SetActiveTile  = 0xE2170C31u,  // ===> SetActiveTile 
        GetPlaybackSpeed  = 0xE2180C30u,  // ===> GetPlaybackSpeed 
        SetPlaybackSpeed  = 0xE2180C31u,  // ===> SetPlaybackSpeed 
        SetInfoOverlayMode  = 0xE2190431u,  // ===> SetInfoOverlayMode 
        GetKbdConfig  = 0xE21A0C30u,  // ===> GetKbdConfig 
        SetKbdConfig  = 0xE21A0C31u,  // ===> SetKbdConfig 
        SetFullscreenTile  = 0xE21B0C31u,  // ===> SetFullscreenTile 
        /// <summary>
        /// LoadFavorite (0xE21C0431) and SaveFavorite (0xE2250431) are nine upper halves apart, a
        /// difference of 9 × 65536 = 589824. They share the 0x04 second byte.
        /// </summary>
        LoadFavorite  = 0xE21C0431u,  // ===> LoadFavorite 
        GetDecoderGroup  = 0xE21D0C30u,  // ===> GetDecoderGroup 
        SetDecoderGroup  = 0xE21D0C31u,  // ===> SetDecoderGroup 
        GetKbdConfigSalvo2  = 0xE21E0C30u,  // ===> GetKbdConfigSalvo2 
        SetKbdConfigSalvo2  = 0xE21E0C31u,  // ===> SetKbdConfigSalvo2 
        GetKbdLicensedChannels  = 0xE21F0430u,  // ===> GetKbdLicensedChannels 
        GetFreezeCheckInterval  = 0xE2200430u,  // ===> GetFreezeCheckInterval 
        SetFreezeCheckInterval  = 0xE2200431u,  // ===> SetFreezeCheckInterval 
        GetSalvoPauseTimeout = 0xE2210430u,  // ===> GetSalvoPauseTimeout
        SetSalvoPauseTimeout = 0xE2210431u,  // ===> SetSalvoPauseTimeout
        SetSalvoPauseState  = 0xE2220031u,  // ===> SetSalvoPauseState 
        GetKbdLicensedChannelsGroup  = 0xE2230430u,  // ===> GetKbdLicensedChannelsGroup 
        GetRtspConnectTimeout = 0xE2240430u,  // ===> GetRtspConnectTimeout
        SetRtspConnectTimeout = 0xE2240431u,  // ===> SetRtspConnectTimeout
        SaveFavorite  = 0xE2250431u,  // ===> SaveFavorite 
        GetSsdCapabilities  = 0xE2260830u,  // ===> GetSsdCapabilities 
        GetSsdWriteProtectionMode  = 0xE2270830u,  // ===> GetSsdWriteProtectionMode 
        SetSsdWriteProtectionMode  = 0xE2270831u,  // ===> SetSsdWriteProtectionMode 
        GetSsdEncryptionMode  = 0xE2280830u,  // ===> GetSsdEncryptionMode 
        SetSsdEncryptionMode  = 0xE2280831u,  // ===> SetSsdEncryptionMode 
        GetUsbMode  = 0xE2290830u,  // ===> GetUsbMode 
        SetUsbMode  = 0xE2290831u,  // ===> SetUsbMode 
        GetPermissions  = 0xE22A0430u,  // ===> GetPermissions 
        SetPermissions  = 0xE22A0431u,  // ===> SetPermissions 
        DisconnectAllMonitors  = 0xE22B0C31u,  // ===> DisconnectAllMonitors 
        GetCameoAlarmMode  = 0xE22C0430u,  // ===> GetCameoAlarmMode 
        SetCameoAlarmMode  = 0xE22C0431u,  // ===> SetCameoAlarmMode 
        /// <summary>
        /// GetMonitorInfo2 is GetMonitorInfo with 0x20 added to the second byte of the upper half.
        /// That is 0x00200000 = 2097152 higher; the numeric suffix does not mean value + 1.
        /// </summary>
        GetMonitorInfo2 = 0xE22D0C30u, // 0 ===> GetMonitorInfo2
        GetDecoderLayoutList2 = 0xE22E0C30u, // 0 ===> GetDecoderLayoutList2
        GetDecoderLayout2 = 0xE22F0C30u, // 0 ===> GetDecoderLayout2
        SetKbdCameraStep  = 0xE2300C31u,  // ===> SetKbdCameraStep 
        SetAudioMute  = 0xE2310031u,  // ===> SetAudioMute 
        SetPlaybackSkip  = 0xE2320C31u,  // ===> SetPlaybackSkip 
        GetVocsConfig  = 0xE2330C30u,  // ===> GetVocsConfig 
        SetVocsConfig  = 0xE2330C31u,  // ===> SetVocsConfig 
        GetRecording  = 0xE2340C30u,  // ===> GetRecording 
        SetRecording  = 0xE2340C31u,  // ===> SetRecording 
        /// <summary>
        /// The two supported-code Gets are at 0xE2350C30 and 0xE24E0C30, which are 25 upper halves
        /// (1638400) apart.
        /// </summary>
        GetSupportedOpCodes  = 0xE2350C30u,  // ===> GetSupportedOpCodes 
        SetKbdEvent  = 0xE2360C31u,  // ===> SetKbdEvent 
        GetHtdPermissions  = 0xE2370430u,  // ===> GetHtdPermissions 
        SetHtdPermissions  = 0xE2370431u,  // ===> SetHtdPermissions 
        GetHtdSettings  = 0xE2380C30u,  // ===> GetHtdSettings 
        SetHtdSettings  = 0xE2380C31u,  // ===> SetHtdSettings 
        GetHtdGlobalSettings  = 0xE2390C30u,  // ===> GetHtdGlobalSettings 
        SetHtdGlobalSettings  = 0xE2390C31u,  // ===> SetHtdGlobalSettings 
        GetHtdProfile  = 0xE23A0430u,  // ===> GetHtdProfile 
        SetHtdProfile  = 0xE23A0431u,  // ===> SetHtdProfile 
        GetHtdHotSpotAreaInfos  = 0xE23B0C30u,  // ===> GetHtdHotSpotAreaInfos 
        GetLanProfile  = 0xE23C1030u,  // ===> GetLanProfile 
        SetLanProfile  = 0xE23C1031u,  // ===> SetLanProfile 
        GetTargetDisplayOrientation  = 0xE23D0C30u,  // ===> GetTargetDisplayOrientation 
        SetTargetDisplayOrientation  = 0xE23D0C31u,  // ===> SetTargetDisplayOrientation 
        GetDigitalZoomPersistenceMode  = 0xE23E0130u,  // ===> GetDigitalZoomPersistenceMode 
        SetDigitalZoomPersistenceMode  = 0xE23E0131u,  // ===> SetDigitalZoomPersistenceMode 
        GetConfigBannerSalvo  = 0xE23F0C30u,  // ===> GetConfigBannerSalvo 
        SetConfigBannerSalvo  = 0xE23F0C31u,  // ===> SetConfigBannerSalvo 
        GetConnectBannerSalvo  = 0xE2400C30u,  // ===> GetConnectBannerSalvo 
        SetConnectBannerSalvo  = 0xE2400C31u,  // ===> SetConnectBannerSalvo 
        GetBannerList  = 0xE2410C30u,  // ===> GetBannerList 
        SetBannerList  = 0xE2410C31u,  // ===> SetBannerList 
        GetLogoList  = 0xE2421030u,  // ===> GetLogoList 
        SetLogoList  = 0xE2421031u,  // ===> SetLogoList 
        GetOverlayMode  = 0xE2430430u,  // ===> GetOverlayMode 
        SetOverlayMode  = 0xE2430431u,  // ===> SetOverlayMode 
        /// <summary>
        /// Two Sets share the upper half 0xE244: the plain one with 0x01 and the numbered one with
        /// 0x0C, 0x0B00 = 2816 apart. The StorePreset pair at 0xE245 repeats this layout.
        /// </summary>
        SetKbdGotoPreset  = 0xE2440131u,  // ===> SetKbdGotoPreset 
        SetKbdGotoPreset2  = 0xE2440C31u,  // ===> SetKbdGotoPreset2 
        SetKbdStorePreset  = 0xE2450131u,  // ===> SetKbdStorePreset 
        SetKbdStorePreset2  = 0xE2450C31u,  // ===> SetKbdStorePreset2 
        GetConfigBannerSalvos  = 0xE2460C30u,  // ===> GetConfigBannerSalvos 
        SetConfigBannerSalvos  = 0xE2460C31u,  // ===> SetConfigBannerSalvos 
        GetPTZIFSensitivity  = 0xE2470C30u,  // ===> GetPTZIFSensitivity 
        SetPTZIFSensitivity  = 0xE2470C31u,  // ===> SetPTZIFSensitivity 
        /// <summary>
        /// The overload Get and Set are at 0xE248. The three Override Sets at 0xE249 to 0xE24B
        /// carry 0x08 and have no Get beside them.
        /// </summary>
        GetOverloadStatus  = 0xE2480830u,  // ===> GetOverloadStatus 
        SetOverloadStatus  = 0xE2480831u,  // ===> SetOverloadStatus 
        SetMemoryLoadOverride  = 0xE2490831u,  // ===> SetMemoryLoadOverride 
        SetTemperatureOverride  = 0xE24A0831u,  // ===> SetTemperatureOverride 
        SetDecodingModeOverride  = 0xE24B0831u,  // 0 ===> SetDecodingModeOverride 
        GetPlaybackPosition  = 0xE24C0C30u,  // 0 ===> GetPlaybackPosition 
        SetPlaybackPosition  = 0xE24C0C31u,  // 0 ===> SetPlaybackPosition 
        GetRenderingMode  = 0xE24D0830u,  // 0 ===> GetRenderingMode 
        SetRenderingMode  = 0xE24D0831u,  // 0 ===> SetRenderingMode 
        GetSupportedOpCodes2  = 0xE24E0C30u,  // 0 ===> GetSupportedOpCodes2 
        GetProcessInfo  = 0xE24F0C30u,  // 0 ===> GetProcessInfo 
        DeleteConfig  = 0xE2500031u,  // 0 ===> DeleteConfig 
        GetVocsInfo  = 0xE2510C30u,  // 0 ===> GetVocsInfo 
        GetCTQTestMode  = 0xE2520430u,  // 0 ===> GetCTQTestMode 
        SetCTQTestMode  = 0xE2520431u,  // 0 ===> SetCTQTestMode 
        GetActiveDisplays  = 0xE2530430u,  // 0 ===> GetActiveDisplays 
        SetActiveDisplays  = 0xE2530431u,  // 0 ===> SetActiveDisplays 
        /// <summary>
        /// The three mapping pairs at 0xE254 to 0xE256 close the 0xE2 block, each with 0x0C on both
        /// Get and Set.
        /// </summary>
        GetKbdConfigCameraMapping  = 0xE2540C30u,  // 0 ===> GetKbdConfigCameraMapping 
        SetKbdConfigCameraMapping  = 0xE2540C31u,  // 0 ===> SetKbdConfigCameraMapping 
        GetKbdConfigMonitorMapping  = 0xE2550C30u,  // 0 ===> GetKbdConfigMonitorMapping 
        SetKbdConfigMonitorMapping  = 0xE2550C31u,  // 0 ===> SetKbdConfigMonitorMapping 
        GetKbdConfigSalvoMapping  = 0xE2560C30u,  // 0 ===> GetKbdConfigSalvoMapping 
        SetKbdConfigSalvoMapping  = 0xE2560C31u,  // 0 ===> SetKbdConfigSalvoMapping 
        /// <summary>
        /// The 0xFF block starts here. GetRcpClientRegistration is 4278193200, which becomes
        /// −16774096 as an unchecked int.
        /// </summary>
        GetRcpClientRegistration  = 0xFF000C30u,  // ===> GetRcpClientRegistration 
        SetRcpClientRegistration  = 0xFF000C31u,  // 0 ===> SetRcpClientRegistration
        SetRcpClientUnregister  = 0xFF010C31u,  // ===> SetRcpClientUnregister 
        GetRegMD5Random  = 0xFF050C30u,  // ===> GetRegMD5Random 
        /// <summary>
        /// The numbered member here carries 0x00 and the plain ConnectPrimitive carries 0x0C, both
        /// under 0xFF0C. ConnectPrimitive2 is therefore 3072 below ConnectPrimitive.
        /// </summary>
        ConnectPrimitive2  = 0xFF0C0031u,  // ===> ConnectPrimitive2 
        ConnectPrimitive  = 0xFF0C0C31u,  // ===> ConnectPrimitive
        /// <summary>
        /// The Flag suffix goes with 0x00 again. DisconnectFromFlag and DisconnectFrom share 0xFF0D
        /// and differ by 0x0C00 = 3072.
        /// </summary>
        DisconnectFromFlag  = 0xFF0D0031u,  // ===> DisconnectFromFlag 
        DisconnectFrom = 0xFF0D0C31u, // ===> DisconnectFrom
        /// <summary>
        /// GetDeviceCapabilities (0xFF10) and GetCapabilities (0x0B60) are independent codes
        /// despite their similar names.
        /// </summary>
        GetDeviceCapabilities = 0xFF100C30u, // ===> GetDeviceCapabilities
        GetActiveConnectionList  = 0xFFC10C30u,  // ===> GetActiveConnectionList 
        SetKeepAlive = 0xFFC20830u,  // ===> SetKeepAlive 
        /// <summary>
        /// ConnectTo (0xFFCC0C31) is not numerically related to ConnectPrimitive (0xFF0C0C31). The
        /// two are 0xC0 = 192 upper halves apart.
        /// </summary>
        ConnectTo = 0xFFCC0C31u, // ===> ConnectTo
        GetTransferTransparentData  = 0xFFDD0C30u,  // ===> GetTransferTransparentData 
        /// <summary>
        /// This is the largest value in the list: 0xFFDD0C31 = 4292676657, which is 2290638 below
        /// uint.MaxValue and −2290639 as an unchecked int. It and GetTransferTransparentData differ
        /// by exactly 1. The trailing comma lets members be appended without editing this line.
        /// </summary>
        SendTransparentData  = 0xFFDD0C31u,  // ===> SendTransparentData 

    }
}
