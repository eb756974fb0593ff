// Stand-in for the game server: a business refusal, answered as {"status":0,"msg":...}.
using System;

namespace GameServer
{
    /// <summary>
    /// Thrown by a handler before it changes any state; the message is the short Chinese reason.
    /// </summary>
    public sealed class RefusalException : Exception
    {
        /// <summary>Creates a refusal with the reason shown by the client.</summary>
        public RefusalException(string message) : base(message)
        {
        }
    }
}
