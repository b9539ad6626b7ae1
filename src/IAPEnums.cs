/// <summary>
/// Int enums for success or failure codes and purchase backend kinds.
/// </summary>
public enum CallBackStatus : int
{
    SUCCEED = 0,
    FAILURE = 1
}

public enum IAPTYPE : int
{
    None=0,
    Free=1,
    UnityIAP = 2,
    NorvarioIAP = 3,
    HuoXingRen = 4
}
