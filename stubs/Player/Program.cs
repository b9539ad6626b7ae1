// The host example: stands in for the Unity player. It is filled in with the start (see README).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
