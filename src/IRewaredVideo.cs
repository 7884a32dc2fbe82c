/// <summary>
/// Rewarded video contract: request a video, check IsReady, then call ShowVideo.
/// </summary>
public interface IRewaredVideo
{
    bool IsReady();
    void RequestRewardedVideo();
    void ShowVideo();
}
