/*
 * Feeds one metadata packet at a time to a native decoder struct kept in unmanaged memory and
 * copies its results into the object map, the counter values and the dome state. DecodePacket
 * allocates the struct on first use; CleanupVCD frees it, and the next packet then allocates it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Ixdalin.Dralevo.RuleEngineWrapper.Common;

namespace Ixdalin.Dralevo.RuleEngineWrapper.Vcd
{
    public partial class Decoder
    {
        private const int RtpHeaderLength = 12;

        /// <summary>
        /// Decodes one metadata packet into the objects, counters and dome state. Objects that the
        /// packet no longer holds are removed. False, with the reason kept, when the packet is
        /// refused; the state then stays as it was.
        /// </summary>
        public unsafe bool DecodePacket(ArraySegment<byte> vcdData, bool hasRtpHeader)
        {
            int skip = hasRtpHeader ? RtpHeaderLength : 0;
            // With an RTP header, a segment of 12 bytes or fewer holds no payload and is refused,
            // as is a segment without an array.
            if (vcdData.Array == null || vcdData.Count <= skip)
            {
                m_lastError = "packet too short";
                return false;
            }
            if (m_vcdDecoder == null)
            {
                m_vcdDecoder = (C_VCDLayerDecoder_RTP*)Marshal.AllocHGlobal(sizeof(C_VCDLayerDecoder_RTP));
            }
            *m_vcdDecoder = default(C_VCDLayerDecoder_RTP);
            // Pinning keeps the pointer handed to Decode valid; the segment's offset and the
            // skipped header move its start.
            fixed (byte* data = vcdData.Array)
            {
                if (!m_vcdDecoder->Decode(data + vcdData.Offset + skip, vcdData.Count - skip))
                {
                    m_lastError = "packet not understood";
                    return false;
                }
            }

            var seen = new HashSet<uint>();
            for (int i = 0; i < m_vcdDecoder->ObjectCount; i++)
            {
                DetectedObject detectedObject = GetOrCreateObject(m_vcdDecoder->ObjectIds[i]);
                // Boxes holds four values per object, so object 2 reads indexes 8 to 11.
                var box = new BoundingBox(m_vcdDecoder->Boxes[i * 4], m_vcdDecoder->Boxes[i * 4 + 1], m_vcdDecoder->Boxes[i * 4 + 2], m_vcdDecoder->Boxes[i * 4 + 3]);
                detectedObject.BoundingBox = box;
                if (m_shapesEnabled)
                {
                    // Corners in the order top-left, top-right, bottom-right, bottom-left; with
                    // shapes off, Shape is left as it was.
                    detectedObject.Shape = new List<Point2d> { new Point2d(box.Left, box.Top), new Point2d(box.Right, box.Top), new Point2d(box.Right, box.Bottom), new Point2d(box.Left, box.Bottom) };
                }
                seen.Add(detectedObject.ObjectId);
            }
            // ToList collects the ids first, since removing from m_objMap while enumerating its
            // keys would throw.
            foreach (uint gone in m_objMap.Keys.Where(id => !seen.Contains(id)).ToList())
            {
                m_objMap.Remove(gone);
            }

            // A new map for each packet, so a counter missing from this packet no longer appears.
            m_counterValues = new Dictionary<byte, uint>();
            for (int i = 0; i < m_vcdDecoder->CounterCount; i++)
            {
                m_counterValues[m_vcdDecoder->CounterIds[i]] = m_vcdDecoder->CounterValues[i];
            }

            // A tracker mode of 0 keeps the previous dome state.
            if (m_vcdDecoder->TrackerMode != 0)
            {
                m_domeInfo = new DomeInfos { TrackerMode = (DomeInfos.AutoTrackerStateMode)m_vcdDecoder->TrackerMode };
            }
            m_frameEnd = true;
            return true;
        }

        /// <summary>
        /// Frees the native decoder; a later packet makes a new one.
        /// </summary>
        private unsafe void CleanupVCD()
        {
            if (m_vcdDecoder != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_vcdDecoder);
                m_vcdDecoder = null;
            }
            m_bitstreamEncoder = null;
            m_vcdInternalBuffer = null;
        }
    }
}
