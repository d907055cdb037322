/*
 * An exception that only carries the message its caller passes in.
 */
namespace APIUtils.Exceptions;

public class AppSettingNotFoundException:Exception
{
    public AppSettingNotFoundException(string message):base(message)
    {
        
    }
}
