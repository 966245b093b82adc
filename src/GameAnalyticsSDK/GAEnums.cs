#pragma warning disable 1591


namespace GameAnalyticsSDK
{
    /// <summary>
    /// Severity levels for error events.
    /// </summary>
    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }
    
    /// <summary>
    /// Source adds resources, Sink spends them.
    /// </summary>
    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }
    
    /// <summary>
    /// Progression event status.
    /// </summary>
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }
    
    /// <summary>
    /// Undefined is the default value 0.
    /// </summary>
    public enum GAGender
    {
        Undefined,
        male,
        female
    }
}
