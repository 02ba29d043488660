/*
 * Draws a camera's last decoded metadata frame as one overlay per image view. DrawOverlay makes
 * its lists on the first call and moves the click-to-track mouse handlers when TrackerState
 * changes. It then gathers object shapes, labels, trajectories, counters and rule names into one
 * element list, which replaces the view's previous overlay. It reads the state that OnLiveContent
 * keeps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Ixdalin.Dralevo.RuleEngineWrapper.Vcd;
using VideoOS.Platform.Client;
using static FenmeFen.BCA_Definition;

namespace FenmeFen.Background
{
    public partial class BIT_CameraObj
    {
        /// <summary>
        /// The overlay id each view shows now; the next draw removes it first, so a view does not
        /// stack overlays.
        /// </summary>
        private readonly Dictionary<ImageViewerAddOn, Guid> _overlays = new Dictionary<ImageViewerAddOn, Guid>();
        /// <summary>
        /// The tracker state whose mouse handlers are on the shapes; since it starts undetermined,
        /// the first draw in any other state installs that state's handlers.
        /// </summary>
        private EVCD_TrackerStateMode _mouseEventsFor = EVCD_TrackerStateMode.e_autotracking_undetermined_mode;

        /// <summary>
        /// Puts the last decoded frame on the view: unless the options' live mode disables them, a
        /// shape per object (its box or shape, in the view's 0..1 coordinates), its class and attribute labels when the camera's toolbar choices say
        /// so, the trajectories and counters when the options say so, and the active rules when
        /// the rules display is on. In click mode the shapes take the click-to-track mouse events.
        /// </summary>
        internal void DrawOverlay(ImageViewerAddOn view, ToolBarMessageData choices)
        {
            if (_shapes == null)
            {
                _shapes = new Polygon[0];
                rulesToBeDrawn = new List<FrameworkElement>();
                objectLoetering = new ConcurrentDictionary<uint, Polygon>();
                _primitive_Field1 = new ConcurrentDictionary<string, List<Polygon>>();
                _primitive_Line1 = new ConcurrentDictionary<string, List<Polyline>>();
                UpdatecameraObjects();
            }
            // The old state's handlers come off before the new state's go on, so the shapes do not
            // carry both sets.
            if (TrackerState != _mouseEventsFor)
            {
                removeShapesMouseEvent(_mouseEventsFor);
                setShapesMouseEvent(TrackerState);
                _mouseEventsFor = TrackerState;
            }

            var elements = new List<FrameworkElement>();
            Brush objectBrush = BrushOf(Client.BIT_OptionsDialogPlugin.ColorRegularObject, Colors.Wheat);
            Brush traceBrush = BrushOf(Client.BIT_OptionsDialogPlugin.ColorObjectTrace, Colors.Green);
            int i = 0;
            // Live mode 0 draws no objects; otherwise only objects with a bounding box count.
            var objects = Client.BIT_OptionsDialogPlugin.EnableLiveBB == 0 ? Enumerable.Empty<DetectedObject>() : _decoder_ruleEngine.Objects.Values.Where(o => o.BoundingBox.HasValue);
            foreach (DetectedObject detected in objects)
            {
                // Shapes are reused by index: with a maximum of 5, 8 objects and 10 shapes, the
                // first 5 objects are drawn; fewer shapes than the maximum cap the count too.
                if (i >= Client.BIT_OptionsDialogPlugin.MaxNofObjects || i >= _shapes.Length)
                    break;
                var box = detected.BoundingBox.Value;
                Polygon shape = _shapes[i];
                // The options' live mode: 1 bounding boxes, 2 the objects' shapes.
                shape.Points = Client.BIT_OptionsDialogPlugin.EnableLiveBB == 2 && detected.Shape.Count > 0
                    ? new PointCollection(detected.Shape.Select(p => new Point(p.X, p.Y)))
                    : new PointCollection { new Point(box.Left, box.Top), new Point(box.Right, box.Top), new Point(box.Right, box.Bottom), new Point(box.Left, box.Bottom) };
                shape.Stroke = detected.IsAlarming ? BrushOf(Client.BIT_OptionsDialogPlugin.ColorAlarmObject, Colors.Red) : objectBrush;
                // Alpha 0 makes the fill invisible, but unlike no fill it keeps the shape's inside
                // hit-testable in WPF, so clicks inside the box reach the shape.
                shape.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0xFF, 0x00, 0x22));
                shape.Tag = detected.ObjectId.ToString();
                elements.Add(shape);

                // Class name first, then attributes, one per line, at the box's bottom-left
                // corner; a null choices shows no labels.
                var labels = new List<string>();
                if (choices != null && choices.hasObjects && !string.IsNullOrEmpty(detected.ClassName))
                    labels.Add(detected.ClassName);
                if (choices != null && choices.hasAttributes && objectAttributes.TryGetValue(detected.ObjectId, out var attributes))
                    labels.AddRange(attributes);
                if (labels.Count > 0)
                    elements.Add(Text(string.Join("\n", labels), box.Left, box.Bottom, Brushes.White));

                // The polyline shares the shape's index; its points run from the oldest kept
                // centre to the newest.
                if (Client.BIT_OptionsDialogPlugin.EnableObjectTrajectory && objectTrajectories.TryGetValue(detected.ObjectId, out var trajectory))
                {
                    _trajectory[i].Points = new PointCollection(trajectory.Select(p => new Point(p.Key, p.Value)));
                    _trajectory[i].Stroke = traceBrush;
                    elements.Add(_trajectory[i]);
                }
                i++;
            }

            if (Client.BIT_OptionsDialogPlugin.EnableCounter)
            {
                double top = 0;
                // Counters stack in key order at the left edge, 0.05 apart: tops 0, 0.05, 0.10 and
                // so on.
                foreach (var counter in counterStored.OrderBy(c => c.Key))
                {
                    elements.Add(Text("Counter " + counter.Key + ": " + counter.Value, 0, top, BrushOf(Client.BIT_OptionsDialogPlugin.ColorCounter, Colors.LightGray)));
                    top += 0.05;
                }
            }

            // Cleared on every draw so it holds only this frame's rules, even when the rules
            // display is off.
            rulesToBeDrawn.Clear();
            if (choices != null && choices.rulesDisplay == DrawRulesState.ON)
            {
                double top = 0;
                // Empty slots of the 32-slot rule array are skipped; active rule names stack at
                // left 0.8, 0.05 apart.
                foreach (Rule rule in m_rules.Where(r => r != null && r.m_ruleActive))
                {
                    rulesToBeDrawn.Add(Text(rule.m_name, 0.8, top, Brushes.Yellow));
                    top += 0.05;
                }
                elements.AddRange(rulesToBeDrawn);
            }

            if (_overlays.TryGetValue(view, out Guid overlayId))
                view.ActiveElementsOverlayRemove(overlayId);
            _overlays[view] = view.ActiveElementsOverlayAdd(elements, new ActiveElementsOverlayRenderParameters());
        }

        /// <summary>
        /// A null or empty string gives the fallback; anything else is parsed by ColorConverter,
        /// for example #FF0000 or a colour name.
        /// </summary>
        private static Brush BrushOf(string htmlColor, Color fallback)
        {
            return new SolidColorBrush(string.IsNullOrEmpty(htmlColor) ? fallback : (Color)ColorConverter.ConvertFromString(htmlColor));
        }

        private static TextBlock Text(string text, double left, double top, Brush brush)
        {
            var block = new TextBlock { Text = text, Foreground = brush };
            Canvas.SetLeft(block, left);
            Canvas.SetTop(block, top);
            return block;
        }
    }
}
