namespace BRINOLIO.Managers.SocialPlatforms
{
    /// <summary>
    /// Marks the settings handed to a platform's screen recording or broadcasting.
    /// </summary>
    public interface IRecordingParameters
    {
    }
}
