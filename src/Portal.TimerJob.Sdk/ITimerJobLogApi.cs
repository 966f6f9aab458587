/*
 * Writes info, warning and error log entries built from any number of arguments.
 */
namespace Portal.TimerJob.Sdk;

public interface ITimerJobLogApi
{
    void Info(params object?[] args);
    void Warn(params object?[] args);
    void Error(params object?[] args);
}
