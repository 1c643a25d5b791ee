/*
 * Holds a serializable error message and count, starting empty at zero or at one with a message.
 */
using System;

namespace DorroRo.WinIEClient
{
	[Serializable]
	public class ClientError
	{
		public int Count;
		public string Message;
		
		public ClientError()
		{
			Count = 0;
			Message = "";
		}
		
		public ClientError( string message )
		{
			Message = message;
			Count = 1;
		}
	}
}
