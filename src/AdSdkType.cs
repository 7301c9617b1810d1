/// <summary>
/// Names the ad SDK in use; other scripts branch on CurrentSdkType.
/// </summary>
public enum AdSdkType
{
    NONE,
    OPPO,
    VIVO,
    MI,
    HUAWEI,
    PANGOLIN,
    MOMOYU,
    ERSANSAN,
    MGC



}
