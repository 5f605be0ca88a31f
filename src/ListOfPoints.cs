/// <summary>
/// Constant float values grouped by lane: all three lanes share section values 7.5, 0 and -7.5,
/// lanes 1 and 3 add a Sec2a value, and z values step down by 5.
/// </summary>
public static class ListOfPoints
{
    public const float Lane1Sec1 =  7.5f;
    public const float Lane1Sec2 =  0f;
    public const float Lane1Sec2a = 4.5f;
    public const float Lane1Sec3 = -7.5f;       
    public const float Lane2Sec1 = 7.5f;
    public const float Lane2Sec2 = 0f;
    public const float Lane2Sec3 = -7.5f;
    public const float Lane3Sec1 = 7.5f;
    public const float Lane3Sec2= 0f;
    public const float Lane3Sec2a = 5.5f;
    public const float Lane3Sec3 = -7.5f;
    public const float Lane1z = 2.5f;
    public const float Lane2z = -2.5f;
    public const float Lane3z = -7.5f;
}
