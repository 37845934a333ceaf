namespace CyneTro
{
    /// <summary>
    /// What a tutorial page shows beside its text.
    /// </summary>
    public enum TutorialShowcaseType
    {
        Screenshot,
        Video,
    }
}
