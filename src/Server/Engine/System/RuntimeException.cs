/*
 * Exception whose Error becomes the reply status instead of unknown.
 */
namespace Server.System;

public class RuntimeException : Exception
{
    public Error error;

    public RuntimeException(string message, Error error) : base(message)
    {
        this.error = error;
    }
}
