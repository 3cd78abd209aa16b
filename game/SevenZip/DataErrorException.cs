/*
 * Application exception that always carries the fixed message "Data Error".
 */
using System;

namespace SevenZip
{
	internal class DataErrorException : ApplicationException
	{
		public DataErrorException() : base("Data Error")
		{
		}
	}
}
