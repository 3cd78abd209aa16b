/// <summary>
/// 定时器基类
/// </summary>
public class TimerBase  
{
    /// <summary>
    /// The field is declared but never used here.
    /// </summary>
    private System.Timers.Timer _timer;
}
