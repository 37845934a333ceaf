/// <summary>
/// Empty class with only a parameterless constructor; it holds no state.
/// </summary>
public class ES3XMLWriter
{
    public ES3XMLWriter()
    {
    }
}
