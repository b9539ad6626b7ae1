/// <summary>
/// Gender codes as ints: UNKNOW 0, MALE 1, FEMALE 2.
/// </summary>
public enum TDGender : int
{
    UNKNOW = 0,

    MALE = 1,

    FEMALE = 2
}
