/*
 * Logging at three levels, each taking any number of values.
 */
namespace Portal.EventReceiver.Sdk;

public interface IReceiverLogApi
{
    void Info(params object?[] args);
    void Warn(params object?[] args);
    void Error(params object?[] args);
}
