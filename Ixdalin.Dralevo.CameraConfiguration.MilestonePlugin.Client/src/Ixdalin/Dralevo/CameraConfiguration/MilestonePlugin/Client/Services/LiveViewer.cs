/*
 * Opens a raw video live source on a camera and a metadata live source on its metadata item, and
 * turns what both deliver into RTP packet bytes raised through FrameReceived. H.264 and H.265
 * frames are split into NAL units with one RTP packet each, while metadata is wrapped in a single
 * RTP packet with an ONVIF extension. Dispose stops and closes both sources.
 */
using System;
using Ixdalin.Dralevo.CameraConfiguration.Common.Helpers;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Models;
using Ixdalin.Dralevo.CommonMilestone.Metadata;
using Ixdalin.Dralevo.Rtsp.Common.Rtp;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Metadata;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Services;

internal sealed class LiveViewer : IDisposable
{
    /// <summary>
    /// The RTP payload type written on every metadata packet.
    /// </summary>
    private const byte OnvifMetadataPayloadType = 98;

    private readonly RawLiveSource rawLiveSource;
    private readonly MetadataLiveSource metadataLiveSource;

    public LiveViewer(Item camera, Item metadata)
    {
        try
        {
            rawLiveSource = new RawLiveSource(camera)
            {
                LiveModeStart = true
            };
            rawLiveSource.LiveContentEvent += RawLiveSource_LiveContentEvent;
            rawLiveSource.Init();

            metadataLiveSource = new MetadataLiveSource(metadata)
            {
                LiveModeStart = true
            };
            metadataLiveSource.LiveContentEvent += MetadataLiveSource_LiveContentEvent;
            metadataLiveSource.Init();
        }
        catch (Exception)
        {
            // If either source fails to start, the sources already created are stopped and closed
            // before the exception is rethrown; a field not yet assigned is still null, which is
            // why Dispose checks each one.
            Dispose();
            throw;
        }
    }

    /// <summary>
    /// Raised with complete RTP packet bytes; frames that arrive while no handler is attached are
    /// dropped.
    /// </summary>
    internal event Action<byte[]>? FrameReceived;

    public void Dispose()
    {
        if (rawLiveSource is not null)
        {
            rawLiveSource.LiveModeStart = false;
            rawLiveSource.LiveContentEvent -= RawLiveSource_LiveContentEvent;
            rawLiveSource.Close();
        }

        if (metadataLiveSource is not null)
        {
            metadataLiveSource.LiveModeStart = false;
            metadataLiveSource.LiveContentEvent -= MetadataLiveSource_LiveContentEvent;
            metadataLiveSource.Close();
        }
    }

    private void MetadataLiveSource_LiveContentEvent(MetadataLiveSource sender, MetadataLiveContent? e)
    {
        if (e is not MetadataLiveContent content)
        {
            return;
        }

        MetadataContent? meta = content.Content;
        if (meta is null)
        {
            return;
        }

        // Metadata that yields no VC data produces no packet.
        byte[]? vcData = MetadataExtractor.GetVCData(meta.GetMetadataString());
        if (vcData is null)
        {
            return;
        }

        var onvif = OnvifExtensions.CreateWithOnvifExtension(OnvifMetadataPayloadType, vcData);
        // The timestamp is the content's begin time in UTC, and the marker is set because each
        // metadata event yields exactly one packet.
        OnvifExtensions.SetOnvifTimestamp(onvif, e.BeginTime.ToUniversalTime());
        onvif.Marker = true;
        FrameReceived?.Invoke(onvif.Data.ToArray());
    }

    private void RawLiveSource_LiveContentEvent(object? sender, EventArgs e)
    {
        if (e is not LiveContentRawEventArgs args)
        {
            return;
        }

        LiveSourceRawContent? rawContent = args.LiveContent;
        if (rawContent is null)
        {
            return;
        }

        var packet = new VideoStreamPacket(rawContent.Content);

        // Only H.265 and H.264 packets are forwarded; other codecs are dropped.
        if (packet.PayloadType == RtpPayloadType.H265Nalu ||
            packet.PayloadType == RtpPayloadType.H264Nalu)
        {
            var nalus = NalUnitHelper.ExtractNalUnits(packet.VideoData);
            // The marker is set only on the last NAL unit of a source packet: with three NAL
            // units, only the third carries it.
            for (int i = 0; i < nalus.Count; i++)
            {
                byte[] nalu = nalus[i];
                bool lastNalu = i == nalus.Count - 1;
                // The RTP clock keeps the low 32 bits of PictureTimestamp, so 0x100000005 gives 5.
                var rtp = new RtpPacket((byte)packet.PayloadType, nalu)
                {
                    Clock = (uint)(packet.PictureTimestamp & 0xFFFFFFFF),
                    Marker = lastNalu
                };
                FrameReceived?.Invoke(rtp.Data.ToArray());
            }
        }
    }
}
