/*
 * Holds the data a decoder produces and the Decoder that keeps it. SyncInfo pairs an RTP timestamp
 * with a count of 1/90000-second ticks since 2000-01-01 UTC, and turns that count into a DateTime.
 * The Common types carry geometry and colour: bounding boxes can be built from bytes scaled into
 * 0..1, and colours can be compared with a weighted RGB distance. DetectedObject gathers one
 * object's class, sync, shape, colour, merge and split data, and can be deep-copied at the list
 * level. Decoder keeps a map from object id to DetectedObject, creating each entry the first time
 * its id is requested, and its Dispose calls its cleanup routine.
 */
namespace Ixdalin.Dralevo.RuleEngineWrapper.Vcd {
    /// <summary>
    /// A value type, so each assignment or nullable wrapper holds its own copy of both counters.
    /// </summary>
    public struct SyncInfo {
        /// <summary>
        /// UtcDateTime reads this as ticks of 1/90000 second counted from 2000-01-01 00:00 UTC.
        /// </summary>
        private ulong m_utcTime;
        private uint m_rtpTime;
        public ulong UtcTime {
            get {
                return m_utcTime;
            }
            set {
                m_utcTime = value;
            }
        }
        public uint RtpTime {
            get {
                return m_rtpTime;
            }
            set {
                m_rtpTime = value;
            }
        }
        public SyncInfo(ulong utcTime, uint rtpTime) {
            m_utcTime = utcTime;
            m_rtpTime = rtpTime;
        }
        /// <summary>
        /// Built on each read: whole seconds are the tick count divided by 90000, and the leftover
        /// ticks divided by 90 give whole milliseconds. For example, 180450 ticks gives 2 seconds
        /// with 450 ticks left, which is 5 ms, so the result is 2000-01-01 00:00:02.005 UTC.
        /// </summary>
        public System.DateTime UtcDateTime {
            get {
                System.DateTime dateTime = new System.DateTime(2000, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
                ulong seconds = m_utcTime / 90000ul;
                dateTime = dateTime.AddSeconds(seconds);
                // Integer division truncates, so any part of the remainder below one millisecond
                // (fewer than 90 ticks) is dropped.
                dateTime = dateTime.AddMilliseconds((m_utcTime - seconds * 90000ul) / 90ul);
                return dateTime;
            }
        }
        /// <summary>
        /// Reads the value through the pointer and divides it by 90, turning 1/90000-second ticks
        /// into whole milliseconds and truncating the rest; 900 ticks gives 10. The pointer must
        /// point to a readable uint.
        /// </summary>
        private unsafe uint ticksToMs(uint* ticks90kHz) {
            return *ticks90kHz / 90u;
        }
        private static uint m_thresholdSeconds = 60u;
    }
}
namespace Ixdalin.Dralevo.RuleEngineWrapper.Common {
    /// <summary>
    /// DetectedObject uses this type for the points of its Shape, and BoundingBox returns its
    /// Center as one.
    /// </summary>
    public struct Point2d {
        private double m_x;
        private double m_y;
        public Point2d(double x, double y) {
            m_x = x;
            m_y = y;
        }
        public double X {
            get {
                return m_x;
            }
            set {
                m_x = value;
            }
        }
        public double Y {
            get {
                return m_y;
            }
            set {
                m_y = value;
            }
        }
    }
    /// <summary>
    /// DetectedObject stores its GlobalPositionGeodetic as this double-valued type.
    /// </summary>
    public struct Point3d {
        private double m_x;
        private double m_y;
        private double m_z;
        public Point3d(double x, double y, double z) {
            m_x = x;
            m_y = y;
            m_z = z;
        }
        public double X {
            get {
                return m_x;
            }
            set {
                m_x = value;
            }
        }
        public double Y {
            get {
                return m_y;
            }
            set {
                m_y = value;
            }
        }
        public double Z {
            get {
                return m_z;
            }
            set {
                m_z = value;
            }
        }
    }
    /// <summary>
    /// The integer counterpart, used for DetectedObject's GlobalPositionCartesian.
    /// </summary>
    public struct Point3i {
        private int m_x;
        private int m_y;
        private int m_z;
        public Point3i(int x, int y, int z) {
            m_x = x;
            m_y = y;
            m_z = z;
        }
        public int X {
            get {
                return m_x;
            }
            set {
                m_x = value;
            }
        }
        public int Y {
            get {
                return m_y;
            }
            set {
                m_y = value;
            }
        }
        public int Z {
            get {
                return m_z;
            }
            set {
                m_z = value;
            }
        }
    }
    /// <summary>
    /// Stores edges as doubles. The byte constructor always yields values in 0..1, while the double
    /// constructor keeps whatever it is given.
    /// </summary>
    public struct BoundingBox {
        private double m_left;
        private double m_top;
        private double m_right;
        private double m_bottom;
        /// <summary>
        /// Maps each byte edge linearly onto 0..1 by dividing by 255, so 0 becomes 0.0, 255 becomes
        /// 1.0 and 128 becomes about 0.502. The arguments are upper-left X/Y and lower-right X/Y,
        /// in that order.
        /// </summary>
        public BoundingBox(byte BB_UL_X, byte BB_UL_Y, byte BB_LR_X, byte BB_LR_Y) {
            m_left = BB_UL_X / 255d;
            m_top = BB_UL_Y / 255d;
            m_right = BB_LR_X / 255d;
            m_bottom = BB_LR_Y / 255d;
        }
        /// <summary>
        /// Stores the four edges as given, with no scaling and no check that left is at most right
        /// or top at most bottom.
        /// </summary>
        public BoundingBox(double left, double top, double right, double bottom) {
            m_left = left;
            m_top = top;
            m_right = right;
            m_bottom = bottom;
        }
        public double Left {
            get {
                return m_left;
            }
            set {
                m_left = value;
            }
        }
        public double Top {
            get {
                return m_top;
            }
            set {
                m_top = value;
            }
        }
        public double Right {
            get {
                return m_right;
            }
            set {
                m_right = value;
            }
        }
        public double Bottom {
            get {
                return m_bottom;
            }
            set {
                m_bottom = value;
            }
        }
        /// <summary>
        /// Midpoint of the box, worked out from the current edges on every read; with left 0.2,
        /// right 0.6, top 0.1 and bottom 0.5 it is (0.4, 0.3).
        /// </summary>
        public Point2d Center {
            get {
                Point2d center = default(Point2d);
                center.X = (m_right + m_left) * 0.5;
                center.Y = (m_bottom + m_top) * 0.5;
                return center;
            }
        }
    }
    /// <summary>
    /// Carries RGB channels together with a weight, an index, a well-known flag and a name. Only R,
    /// G and B take part in GetColorDistance.
    /// </summary>
    public struct Color {
        private byte m_r;
        private byte m_g;
        private byte m_b;
        private byte m_weight;
        private bool m_isWellKnown;
        private byte m_index;
        private string m_name;
        /// <summary>
        /// The U1 marshalling attribute makes isWK cross interop boundaries as a one-byte boolean.
        /// </summary>
        public Color(byte r, byte g, byte b, byte w, byte idx, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isWK, string name) {
            m_r = r;
            m_g = g;
            m_b = b;
            m_weight = w;
            m_index = idx;
            m_isWellKnown = isWK;
            m_name = name;
        }
        public byte R {
            get {
                return m_r;
            }
            set {
                m_r = value;
            }
        }
        public byte G {
            get {
                return m_g;
            }
            set {
                m_g = value;
            }
        }
        public byte B {
            get {
                return m_b;
            }
            set {
                m_b = value;
            }
        }
        public byte Weight {
            get {
                return m_weight;
            }
            set {
                m_weight = value;
            }
        }
        public bool IsWellKnown {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_isWellKnown;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                m_isWellKnown = value;
            }
        }
        public byte IxdalinIdx {
            get {
                return m_index;
            }
            set {
                m_index = value;
            }
        }
        public string Name {
            get {
                return m_name;
            }
            set {
                m_name = value;
            }
        }
        /// <summary>
        /// Produces text such as " - RGB: 255,0,0, W: 10 isWK: True -&gt; red", with the name last.
        /// </summary>
        public override string ToString() {
            return " - RGB: " + m_r + "," + m_g + "," + m_b + ", W: " + m_weight + " isWK: " + m_isWellKnown + " -> " + m_name;
        }
        /// <summary>
        /// Weighted Euclidean distance over RGB. The red and blue squared differences are weighted
        /// by the mean red of both colours, and green is weighted by 4. Identical colours give 0.
        /// </summary>
        public static double GetColorDistance(Color color1, Color color2) {
            double redDelta = System.Math.Pow(color1.m_r - color2.m_r, 2);
            double greenDelta = System.Math.Pow(color1.m_g - color2.m_g, 2);
            double blueDelta = System.Math.Pow(color1.m_b - color2.m_b, 2);
            // The mean red lies in 0..255, so 767 - redMean and redMean + 512 stay positive and
            // the uint casts below never see a negative value.
            double redMean = (color1.m_r + color2.m_r) * 0.5;
            // The red and blue terms are truncated to uint and shifted right by 8, which is
            // integer division by 256, before the green term is added. For pure red against black:
            // redDelta 65025, redMean 127.5, (639.5 × 65025) truncated and shifted gives 162435,
            // green and blue add 0, and the square root is about 403.
            return System.Math.Sqrt(((uint)(blueDelta * (767d - redMean)) >> 8) + (((uint)((redMean + 512d) * redDelta) >> 8) + greenDelta * 4d));
        }
    }
}
namespace Ixdalin.Dralevo.RuleEngineWrapper.Vcd {
    public partial struct ClassCategoryData {
        private ushort m_classId;
        /// <summary>
        /// The score is a byte. ObjectAttributes.ToString shows it as (score + 1) / 256 of 100
        /// percent.
        /// </summary>
        private byte m_score;
        public ClassCategoryData(ushort classId, byte score) {
            m_classId = classId;
            m_score = score;
        }
        public ushort ClassId {
            get {
                return m_classId;
            }
            set {
                m_classId = value;
            }
        }
        public byte Score {
            get {
                return m_score;
            }
            set {
                m_score = value;
            }
        }
    }
    /// <summary>
    /// Pairs a category given by name with a byte score that is rendered the same way as a class
    /// category's score.
    /// </summary>
    public struct StringCategoryData {
        private string m_categoryName;
        private byte m_score;
        public StringCategoryData(string categoryName, byte score) {
            m_categoryName = categoryName;
            m_score = score;
        }
        public string CategoryName {
            get {
                return m_categoryName;
            }
            set {
                m_categoryName = value;
            }
        }
        public byte Score {
            get {
                return m_score;
            }
            set {
                m_score = value;
            }
        }
    }
    /// <summary>
    /// One attribute's value, which can take three optional forms: a single named category, a list
    /// of class-id categories, and an attribute id. Each is exposed read-only, and readers test
    /// HasValue or null before using it.
    /// </summary>
    public sealed class Category {
        private System.Nullable<StringCategoryData> m_stringCategory;
        /// <summary>
        /// Can be null; ObjectAttributes.ToString checks for null and an empty count before it
        /// iterates.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<ClassCategoryData> m_classCategories;
        private System.Nullable<uint> m_attributeId;
        public System.Nullable<StringCategoryData> StringCategory {
            get {
                return m_stringCategory;
            }
        }
        public System.Collections.Generic.IReadOnlyList<ClassCategoryData> ClassCategories {
            get {
                return m_classCategories;
            }
        }
        public System.Nullable<uint> AttributeId {
            get {
                return m_attributeId;
            }
        }
    }
    public sealed partial class Attribute {
        /// <summary>
        /// Identifier that Name resolves into text and that the class-category name lookup also
        /// needs.
        /// </summary>
        private uint m_attributeId;
        private Category m_values;
        /// <summary>
        /// Keeps the given Category reference as it is. Changes made to that Category afterwards
        /// show through Values.
        /// </summary>
        public Attribute(uint attributeId, Category values) {
            m_attributeId = attributeId;
            m_values = values;
        }
        public uint AttributeId {
            get {
                return m_attributeId;
            }
            set {
                m_attributeId = value;
            }
        }
        public Category Values {
            get {
                return m_values;
            }
            set {
                m_values = value;
            }
        }
        /// <summary>
        /// Not stored: the name is looked up from the current attribute id on each read, so
        /// changing AttributeId changes Name.
        /// </summary>
        public string Name {
            get {
                return GetNameById(m_attributeId);
            }
        }
    }
    /// <summary>
    /// Attribute results for one object at one RTP timestamp. As a struct it holds a reference to
    /// the attribute list, so copies of it share that list.
    /// </summary>
    public struct ObjectAttributes {
        private uint m_objectId;
        private uint m_rtpTS;
        private System.Collections.Generic.List<Attribute> m_attributeList;
        /// <summary>
        /// Keeps the list reference passed in. Later changes to that list appear in Attributes and
        /// ToString.
        /// </summary>
        public ObjectAttributes(uint objectId, uint rtpTS, System.Collections.Generic.List<Attribute> attributeList) {
            m_objectId = objectId;
            m_rtpTS = rtpTS;
            m_attributeList = attributeList;
        }
        public System.Collections.Generic.IReadOnlyList<Attribute> Attributes {
            get {
                return m_attributeList;
            }
        }
        public uint ObjectId {
            get {
                return m_objectId;
            }
        }
        public uint RtpTs {
            get {
                return m_rtpTS;
            }
        }
        /// <summary>
        /// Builds one header line and then one line per category found. An attribute with both a
        /// string category and class categories contributes a line for each.
        /// </summary>
        public override string ToString() {
            string result = "#A-Object ID: " + m_objectId + "; TS: " + m_rtpTS + ";";
            foreach (Attribute attribute in m_attributeList) {
                if (attribute.Values.StringCategory.HasValue) {
                    StringCategoryData stringCategory = attribute.Values.StringCategory.Value;
                    // 0.00390625 is 1/256, so the shown percent is (score + 1) / 256 × 100; a
                    // score of 255 shows 100%, 127 shows 50% and 0 shows about 0.39%.
                    float percent = (float)((stringCategory.Score + 1d) * 0.00390625 * 100d);
                    result = result + ("\n\r\t\tAttribute: " + attribute.Name + " (" + attribute.AttributeId + ");\t\t " + stringCategory.CategoryName + "\t - " + percent + "%");
                }
                // Class categories can be null or empty; either case adds no lines for this
                // attribute.
                if (attribute.Values.ClassCategories != null) {
                    if (attribute.Values.ClassCategories.Count > 0) {
                        foreach (ClassCategoryData classCategory in attribute.Values.ClassCategories) {
                            float percent = (float)((classCategory.Score + 1d) * 0.00390625 * 100d);
                            // The class name is looked up from both the attribute id and the class
                            // id, because class ids are read within their attribute.
                            string className = ClassCategoryData.GetNameById(attribute.AttributeId, classCategory.ClassId);
                            result = result + ("\n\r\t\tAttribute: " + attribute.Name + " (" + attribute.AttributeId + ");\t\t " + className + "( " + classCategory.ClassId + " )" + "\t - " + percent + "%");
                        }
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Mutable state for one object id. Most measurements are nullable so that "not reported" stays
    /// apart from zero, and the four lists start empty rather than null.
    /// </summary>
    public class DetectedObject {
        private System.Nullable<double> m_speedInMeterPerSecond;
        private System.Nullable<double> m_metricViewArea;
        private System.Nullable<double> m_metricHeight;
        private System.Nullable<double> m_metricWidth;
        private System.Nullable<Ixdalin.Dralevo.RuleEngineWrapper.Common.Point3i> m_globalPositionCartesian;
        private System.Nullable<Ixdalin.Dralevo.RuleEngineWrapper.Common.Point3d> m_globalPositionGeodetic;
        private string m_className;
        private System.Nullable<uint> m_classId;
        private System.Nullable<byte> m_classCertainty;
        private bool m_isTracked;
        private bool m_isAlarming;
        private bool m_isInView;
        private bool m_markedForDeletion;
        private System.Nullable<bool> m_isThermal;
        private System.Nullable<Ixdalin.Dralevo.RuleEngineWrapper.Common.BoundingBox> m_boundingBox;
        private System.Nullable<Ixdalin.Dralevo.RuleEngineWrapper.Common.SnapShot> m_snapshot;
        private System.Nullable<SyncInfo> m_syncInfo;
        private System.Collections.Generic.List<Ixdalin.Dralevo.RuleEngineWrapper.Common.Point2d> m_shape;
        private System.Collections.Generic.List<Ixdalin.Dralevo.RuleEngineWrapper.Common.Color> m_colors;
        private System.Collections.Generic.List<uint> m_mergedFromObjects;
        private System.Collections.Generic.List<uint> m_splitFromObjects;
        private System.Nullable<ObjectAttributes> m_objectAttributes;
        private uint m_objectId;
        /// <summary>
        /// Copy constructor. Scalars and nullable structs are copied by value, and each of the four
        /// lists is rebuilt as a new List holding the source's elements, so adding to or removing
        /// from the copy's lists leaves the source alone. The source's lists must not be null,
        /// since AddRange rejects a null collection.
        /// </summary>
        public DetectedObject(DetectedObject copyFrom) {
            if (copyFrom == null) {
                throw new System.ArgumentNullException("copyFrom");
            }
            m_objectId = copyFrom.m_objectId;
            m_speedInMeterPerSecond = copyFrom.m_speedInMeterPerSecond;
            m_className = copyFrom.m_className;
            m_classId = copyFrom.m_classId;
            m_classCertainty = copyFrom.m_classCertainty;
            m_isTracked = copyFrom.m_isTracked;
            m_isThermal = copyFrom.m_isThermal;
            m_isInView = copyFrom.m_isInView;
            m_isAlarming = copyFrom.m_isAlarming;
            m_metricViewArea = copyFrom.m_metricViewArea;
            m_metricHeight = copyFrom.m_metricHeight;
            m_metricWidth = copyFrom.m_metricWidth;
            m_globalPositionCartesian = copyFrom.m_globalPositionCartesian;
            m_globalPositionGeodetic = copyFrom.m_globalPositionGeodetic;
            m_markedForDeletion = copyFrom.m_markedForDeletion;
            // Copied as a struct, so the attribute list inside it is the same List instance the
            // source holds.
            m_objectAttributes = copyFrom.m_objectAttributes;
            m_boundingBox = copyFrom.m_boundingBox;
            m_snapshot = copyFrom.m_snapshot;
            m_syncInfo = copyFrom.m_syncInfo;
            // New lists are made before AddRange so the copy never aliases the source's list
            // objects.
            m_shape = new System.Collections.Generic.List<Ixdalin.Dralevo.RuleEngineWrapper.Common.Point2d>();
            m_colors = new System.Collections.Generic.List<Ixdalin.Dralevo.RuleEngineWrapper.Common.Color>();
            m_mergedFromObjects = new System.Collections.Generic.List<uint>();
            m_splitFromObjects = new System.Collections.Generic.List<uint>();
            m_shape.AddRange(copyFrom.m_shape);
            m_colors.AddRange(copyFrom.m_colors);
            m_mergedFromObjects.AddRange(copyFrom.m_mergedFromObjects);
            m_splitFromObjects.AddRange(copyFrom.m_splitFromObjects);
        }
        /// <summary>
        /// A new object starts in view, not tracked, not alarming and not marked for deletion, with
        /// an empty class name, empty lists and every nullable measurement without a value.
        /// </summary>
        public DetectedObject(uint objectId) {
            m_objectId = objectId;
            m_shape = new System.Collections.Generic.List<Ixdalin.Dralevo.RuleEngineWrapper.Common.Point2d>();
            m_colors = new System.Collections.Generic.List<Ixdalin.Dralevo.RuleEngineWrapper.Common.Color>();
            m_mergedFromObjects = new System.Collections.Generic.List<uint>();
            m_splitFromObjects = new System.Collections.Generic.List<uint>();
            m_className = string.Empty;
            m_isTracked = false;
            m_isAlarming = false;
            m_isInView = true;
            m_markedForDeletion = false;
        }
        public uint ObjectId {
            get {
                return m_objectId;
            }
        }
        public System.Nullable<double> SpeedInMeterPerSecond {
            get {
                return m_speedInMeterPerSecond;
            }
            set {
                m_speedInMeterPerSecond = value;
            }
        }
        public System.Nullable<double> MetricViewArea {
            get {
                return m_metricViewArea;
            }
            set {
                m_metricViewArea = value;
            }
        }
        public System.Nullable<double> MetricHeight {
            get {
                return m_metricHeight;
            }
            set {
                m_metricHeight = value;
            }
        }
        public System.Nullable<double> MetricWidth {
            get {
                return m_metricWidth;
            }
            set {
                m_metricWidth = value;
            }
        }
        public System.Nullable<Ixdalin.Dralevo.RuleEngineWrapper.Common.Point3i> GlobalPositionCartesian {
            get {
                return m_globalPositionCartesian;
            }
            set {
                m_globalPositionCartesian = value;
            }
        }
        public System.Nullable<Ixdalin.Dralevo.RuleEngineWrapper.Common.Point3d> GlobalPositionGeodetic {
            get {
                return m_globalPositionGeodetic;
            }
            set {
                m_globalPositionGeodetic = value;
            }
        }
        public string ClassName {
            get {
                return m_className;
            }
            set {
                m_className = value;
            }
        }
        public System.Nullable<uint> ClassId {
            get {
                return m_classId;
            }
            set {
                m_classId = value;
            }
        }
        public System.Nullable<byte> ClassCertainty {
            get {
                return m_classCertainty;
            }
            set {
                m_classCertainty = value;
            }
        }
        public bool IsTracked {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_isTracked;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                m_isTracked = value;
            }
        }
        public bool IsAlarming {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_isAlarming;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                m_isAlarming = value;
            }
        }
        public bool IsInView {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_isInView;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                m_isInView = value;
            }
        }
        /// <summary>
        /// A flag for the object id, kept by both constructors. The copy constructor carries it
        /// over and the id constructor starts it false.
        /// </summary>
        public bool ObjectIdIsMarkedForDeletion {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_markedForDeletion;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                m_markedForDeletion = value;
            }
        }
        public System.Nullable<bool> IsThermal {
            get {
                return m_isThermal;
            }
            set {
                m_isThermal = value;
            }
        }
        public System.Nullable<Ixdalin.Dralevo.RuleEngineWrapper.Common.BoundingBox> BoundingBox {
            get {
                return m_boundingBox;
            }
            set {
                m_boundingBox = value;
            }
        }
        public System.Nullable<Ixdalin.Dralevo.RuleEngineWrapper.Common.SnapShot> Snapshot {
            get {
                return m_snapshot;
            }
            set {
                m_snapshot = value;
            }
        }
        public System.Nullable<SyncInfo> SyncInfo {
            get {
                return m_syncInfo;
            }
            set {
                m_syncInfo = value;
            }
        }
        /// <summary>
        /// The list setters replace the list reference as given. ToString reads the Count of the
        /// merged and split lists, so those two must stay non-null.
        /// </summary>
        public System.Collections.Generic.List<Ixdalin.Dralevo.RuleEngineWrapper.Common.Point2d> Shape {
            get {
                return m_shape;
            }
            set {
                m_shape = value;
            }
        }
        public System.Collections.Generic.List<Ixdalin.Dralevo.RuleEngineWrapper.Common.Color> Colors {
            get {
                return m_colors;
            }
            set {
                m_colors = value;
            }
        }
        public System.Collections.Generic.List<uint> MergedFromObjects {
            get {
                return m_mergedFromObjects;
            }
            set {
                m_mergedFromObjects = value;
            }
        }
        public System.Collections.Generic.List<uint> SplitFromObjects {
            get {
                return m_splitFromObjects;
            }
            set {
                m_splitFromObjects = value;
            }
        }
        public System.Nullable<ObjectAttributes> ObjectAttributes {
            get {
                return m_objectAttributes;
            }
            set {
                m_objectAttributes = value;
            }
        }
        /// <summary>
        /// Builds "  #Object: &lt;id&gt;", then optional merge/split relations, then the class and
        /// the sync part. Missing sync or class shows N/A.
        /// </summary>
        public override string ToString() {
            string syncText;
            if (m_syncInfo.HasValue) {
                syncText = "RTP: " + m_syncInfo.Value.RtpTime + " UTC: " + m_syncInfo.Value.UtcTime + " UTCDT: " + m_syncInfo.Value.UtcDateTime;
            } else {
                syncText = "RTP: N/A UTC: N/A UTCDT: N/A";
            }
            string classText;
            if (m_classId.HasValue) {
                // Certainty is shown as integer percent (certainty + 1) × 100 / 256; 255 gives 100
                // and 127 gives 50. A missing certainty counts as 0, which gives 0. The class name
                // and certainty appear only when ClassId has a value.
                classText = "Class: " + m_className + " " + (m_classCertainty.GetValueOrDefault() + 1) * 100 / 256;
            } else {
                classText = "Class: N/A";
            }
            string mergedText;
            if (m_mergedFromObjects.Count > 0) {
                mergedText = "MergedFrom: " + string.Join<uint>(",", m_mergedFromObjects);
            } else {
                mergedText = "";
            }
            string splitText;
            if (m_splitFromObjects.Count > 0) {
                splitText = "SplitFrom: " + string.Join<uint>(",", m_splitFromObjects);
            } else {
                splitText = "";
            }
            string relationText;
            // Relations are shown only if at least one list is non-empty. With merged ids 3 and 4
            // and no split ids the text is " <-{M:MergedFrom: 3,4 S:}".
            if (mergedText.Length == 0 && splitText.Length == 0) {
                relationText = "";
            } else {
                relationText = " <-{M:" + mergedText + " S:" + splitText + "}";
            }
            return "  #Object: " + m_objectId + relationText + " " + classText + " -- " + syncText;
        }
    }
    /// <summary>
    /// One audio alarm record holding a confidence byte, a direction with a flag marking it
    /// invalid, a 64-bit timestamp and an alarm type.
    /// </summary>
    public struct AudioAIAlarmEvent {
        private byte m_confidence;
        private float m_direction;
        private bool m_alarm;
        private bool m_notValidDirection;
        private ulong m_timeStamp;
        private AudioAIAlarmEvent.Type m_alarmType;
        public byte Confidence {
            get {
                return m_confidence;
            }
            set {
                m_confidence = value;
            }
        }
        public float Direction {
            get {
                return m_direction;
            }
            set {
                m_direction = value;
            }
        }
        public bool Alarm {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_alarm;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                m_alarm = value;
            }
        }
        public bool NotValidDirection {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_notValidDirection;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                m_notValidDirection = value;
            }
        }
        public ulong TimeStamp {
            get {
                return m_timeStamp;
            }
            set {
                m_timeStamp = value;
            }
        }
        public AudioAIAlarmEvent.Type AlarmType {
            get {
                return m_alarmType;
            }
            set {
                m_alarmType = value;
            }
        }
        /// <summary>
        /// Explicit int values 0..3, so the default value of the struct's alarm type is GunShot.
        /// </summary>
        public enum Type : int {
            GunShot = 0,
            T3 = 1,
            T4 = 2,
            Aggression = 3,
        }
    }
    /// <summary>
    /// Pan, tilt and zoom readings together with auto-tracker id, status and mode for a dome
    /// camera.
    /// </summary>
    public struct DomeInfos {
        private double m_panAngle;
        private double m_tiltAngle;
        private double m_zoomFactor;
        private ushort m_autoTrackerId;
        private DomeInfos.AutoTrackerStatus m_trackerStatus;
        private DomeInfos.AutoTrackerStateMode m_trackerMode;
        public double PanAngle {
            get {
                return m_panAngle;
            }
            set {
                m_panAngle = value;
            }
        }
        public double TiltAngle {
            get {
                return m_tiltAngle;
            }
            set {
                m_tiltAngle = value;
            }
        }
        public double ZoomFactor {
            get {
                return m_zoomFactor;
            }
            set {
                m_zoomFactor = value;
            }
        }
        public ushort AutoTrackerId {
            get {
                return m_autoTrackerId;
            }
            set {
                m_autoTrackerId = value;
            }
        }
        public DomeInfos.AutoTrackerStatus TrackerStatus {
            get {
                return m_trackerStatus;
            }
            set {
                m_trackerStatus = value;
            }
        }
        public DomeInfos.AutoTrackerStateMode TrackerMode {
            get {
                return m_trackerMode;
            }
            set {
                m_trackerMode = value;
            }
        }
        /// <summary>
        /// Numbering starts at 1, so the mode of a default DomeInfos is 0, which matches no named
        /// member; AutoTrackerStatus starts at 0 and defaults to Off.
        /// </summary>
        public enum AutoTrackerStateMode : int {
            Off = 1,
            Auto = 2,
            Click = 3,
        }
        public enum AutoTrackerStatus : int {
            Off = 0,
            ObjectLostAndWaiting = 1,
            WaitingForObject = 2,
            Tracking = 3,
            ManualControl = 4,
        }
    }
    public partial class Decoder : System.IDisposable {
        /// <summary>
        /// Publicly settable, so callers can overwrite or clear the sync info of the last frame.
        /// </summary>
        private System.Nullable<SyncInfo> m_lastFrameSyncInfo;
        /// <summary>
        /// The constructor does not set this, so it stays null until something assigns it.
        /// </summary>
        private System.Collections.Generic.Dictionary<byte, uint> m_counterValues;
        /// <summary>
        /// Unmanaged pointers that start null in the constructor. Dispose(true) hands their release
        /// to the cleanup routine through ReleaseResources.
        /// </summary>
        private unsafe C_VCDLayerDecoder_RTP* m_vcdDecoder;
        private unsafe C_BitstreamEncoder* m_bitstreamEncoder;
        private unsafe sbyte* m_vcdInternalBuffer;
        /// <summary>
        /// Starts true, so a fresh decoder is treated as sitting at a frame boundary.
        /// </summary>
        private bool m_frameEnd;
        private string m_lastError;
        private bool m_debugPrinting;
        private bool m_shapesEnabled;
        /// <summary>
        /// Exposed read-only through TrackedObject and null until a value is set.
        /// </summary>
        private System.Nullable<uint> m_trackedObjectId;
        private System.Nullable<ushort> m_width;
        private System.Nullable<ushort> m_height;
        /// <summary>
        /// Id-to-object map behind the indexer, Objects and GetOrCreateObject. Each id maps to
        /// exactly one DetectedObject instance.
        /// </summary>
        private System.Collections.Generic.Dictionary<uint, DetectedObject> m_objMap;
        private bool m_hasVCAConfig;
        private bool m_hasREScript;
        private uint m_viprocId;
        private byte[] m_vcaConfig;
        private string m_REScript;
        private System.Collections.Generic.List<AudioAIAlarmEvent> m_audioAlarmEvent;
        private System.Nullable<DomeInfos> m_domeInfo;
        /// <summary>
        /// Starts with null native pointers, shape parsing on, debug printing off, no configuration
        /// or script flags and an empty object map.
        /// </summary>
        public unsafe Decoder() {
            m_vcdDecoder = null;
            m_bitstreamEncoder = null;
            m_vcdInternalBuffer = null;
            m_frameEnd = true;
            m_debugPrinting = false;
            m_shapesEnabled = true;
            m_hasVCAConfig = false;
            m_hasREScript = false;
            m_objMap = new System.Collections.Generic.Dictionary<uint, DetectedObject>();
        }
        /// <summary>
        /// The single route from Dispose to the cleanup routine.
        /// </summary>
        private void ReleaseResources() {
            CleanupVCD();
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool DecodePacket(byte[] vcdData, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool hasRtpHeader) {
            // Wraps the whole array as a segment and forwards it to the ArraySegment overload. A
            // null array makes the ArraySegment constructor throw ArgumentNullException.
            return DecodePacket(new System.ArraySegment<byte>(vcdData), hasRtpHeader);
        }
        /// <summary>
        /// Defaults to true. The flag is stored here for the decoding code to read.
        /// </summary>
        public bool ParseShapes {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_shapesEnabled;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                m_shapesEnabled = value;
            }
        }
        public bool DebugPrintEnabled {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_debugPrinting;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                m_debugPrinting = value;
            }
        }
        public System.Nullable<uint> TrackedObject {
            get {
                return m_trackedObjectId;
            }
        }
        /// <summary>
        /// IndexerName exposes this indexer as "DetectedObject" instead of "Item" to other .NET
        /// languages. An unknown id returns null rather than throwing, and nothing is created.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("DetectedObject")]
        public DetectedObject this[uint id] {
            get {
                DetectedObject detectedObject = null;
                if (m_objMap.TryGetValue(id, out detectedObject)) {
                    return detectedObject;
                }
                return null;
            }
        }
        /// <summary>
        /// Returns the live map, not a copy, so changes made by callers affect the decoder's own
        /// state.
        /// </summary>
        public System.Collections.Generic.IDictionary<uint, DetectedObject> Objects {
            get {
                return m_objMap;
            }
        }
        public System.Nullable<SyncInfo> LastFrameSyncInfo {
            get {
                return m_lastFrameSyncInfo;
            }
            set {
                m_lastFrameSyncInfo = value;
            }
        }
        public bool HasVCAConfiguration {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_hasVCAConfig;
            }
        }
        public bool HasREScript {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return m_hasREScript;
            }
        }
        /// <summary>
        /// The uint field converts implicitly to a nullable that always has a value, so this is
        /// never null; before any id is assigned it is 0.
        /// </summary>
        public System.Nullable<uint> ViProcId {
            get {
                return m_viprocId;
            }
        }
        public string RuleEngineScript {
            get {
                return m_REScript;
            }
        }
        /// <summary>
        /// The nullable struct is boxed when it is returned as ValueType: without a value the
        /// result is a null reference, otherwise it is a boxed DomeInfos that callers must unbox.
        /// </summary>
        public System.ValueType DomeInfo {
            get {
                return m_domeInfo;
            }
        }
        /// <summary>
        /// Publicly replaceable map from a byte key to a uint count. The constructor leaves it
        /// null.
        /// </summary>
        public System.Collections.Generic.Dictionary<byte, uint> CounterValues {
            get {
                return m_counterValues;
            }
            set {
                m_counterValues = value;
            }
        }
        public byte[] VCAConfiguration {
            get {
                return m_vcaConfig;
            }
        }
        /// <summary>
        /// Returns the stored list reference. The constructor leaves it null.
        /// </summary>
        public System.Collections.Generic.List<AudioAIAlarmEvent> AudioAIAlarmEvents {
            get {
                return m_audioAlarmEvent;
            }
        }
        /// <summary>
        /// Returns the existing object for the id, or creates one with DetectedObject's defaults
        /// and inserts it. Repeated calls with the same id return the same instance.
        /// </summary>
        private DetectedObject GetOrCreateObject(uint objId) {
            DetectedObject detectedObject = null;
            if (!m_objMap.TryGetValue(objId, out detectedObject)) {
                detectedObject = new DetectedObject(objId);
                m_objMap.Add(objId, detectedObject);
            }
            return detectedObject;
        }
        /// <summary>
        /// Releases resources only when disposing is true; a call with false does nothing here.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ReleaseResources();
            }
        }
        /// <summary>
        /// Runs the releasing path and then asks the runtime not to finalize this instance, since
        /// cleanup is already done.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
