using System.Threading.Tasks;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Helpers;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Models;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Services;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Services;

/// <summary>
/// Retrieves camera load values using Milestone driver command
/// </summary>
public class MilestoneDataProviderCameraLoad: IDataProvider<CameraLoadData>, IDisposable
{
    private readonly ILogger<MilestoneDataProviderCameraLoad> logger;
    private readonly object registeredReceiver;
    /// <summary>
    /// Replaced on each request, so only the most recent request can complete.
    /// </summary>
    private TaskCompletionSource<CameraLoadData>? dataReceived;
    private FQID? camera;
    private Guid? cameraId;

    /// <summary>
    /// ctor
    /// </summary>
    public MilestoneDataProviderCameraLoad(ILogger<MilestoneDataProviderCameraLoad> logger)
    {
        this.logger = logger;
        // The receiver is registered for the object's whole lifetime and must be unregistered in
        // Dispose, or the messaging environment keeps calling this instance.
        registeredReceiver = EnvironmentManager.Instance.RegisterReceiver(OnReceive, new MessageIdFilter("Control.DriverResponse"));
    }

    /// <inheritdoc />
    public void Dispose()
    {
        EnvironmentManager.Instance.UnRegisterReceiver(registeredReceiver);
        GC.SuppressFinalize(this);
    }

    /// <inheritdoc/>
    public Guid? CameraId
    {
        get => cameraId;
        set
        {
            // Null is rejected, but an unknown id is accepted and leaves the camera null, so
            // GetDataAsync then throws.
            cameraId = value ?? throw new ArgumentNullException(nameof(value));
            camera = Helpers.DriverHelper.GetCameraFqid(cameraId.Value);
        }
    }

    /// <inheritdoc />
    public async Task<CameraLoadData> GetDataAsync()
    {
        if (camera is null)
        {
            throw new InvalidOperationException($"{nameof(CameraId)} has to be set before calling this");
        }

        // Builds a single read request for the load register, which goes through the camera
        // driver's rcp.xml command; read as a byte block (P_OCTET), since one octet (T_OCTET) cannot
        // hold the CPU and SD loads that ParseResponse reads.
        string cgiQueryString = RcpHelper.GetCgiQueryString(0x0CB5U, RcpPlusCommandBuilder.PayloadTypes.P_OCTET, RcpPlusCommandBuilder.Direction.READ, 1);

        DriverCommandData driverCommandData = new()
        {
            Command = "GET:rcp.xml",
            Parameter = cgiQueryString,
            SyncObject = this,
        };

        // The completion source is created before the message is sent, so a response that
        // arrives at once finds it.
        dataReceived = new TaskCompletionSource<CameraLoadData>();

        EnvironmentManager.Instance.SendMessage(new Message("Control.DriverCommand", driverCommandData), camera);

        // A failed response completes this with null, as a reply without load data does.
        return await dataReceived.Task;
    }

    private object? OnReceive(Message message, FQID destination, FQID sender)
    {
        // Responses meant for other providers carry a different sync object and are skipped.
        if (message.Data is DriverResponseData driverResponseData &&
            driverResponseData.SyncObject.Equals(this))
        {
            // A failed response, e.g. of an offline camera, carries no load data.
            CameraLoadData? cameraLoadData;
            try
            {
                cameraLoadData = driverResponseData.Success ? RcpHelper.ParseResponse(driverResponseData.Response) : null;
            }
            catch (RcpPlusCommandBuilder.RcpErrorException)
            {
                // A camera without the load register answers with an RCP+ error: no load data either.
                cameraLoadData = null;
            }
            // TrySetResult keeps a second response to the same request from throwing.
            dataReceived?.TrySetResult(cameraLoadData);
        }

        return null;
    }
}
