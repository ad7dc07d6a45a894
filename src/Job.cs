/// <summary>
/// The delivery job in progress; JobID 0 means none.
/// </summary>
public class Job
{
    public int JobID;
    public string Name;
}
