/// <summary>
/// 시야 비콘의 종류. Static 은 RangeForStatic 반경을 고정으로 비춘다.
/// </summary>
public enum BeaconType
{
    Static
}
