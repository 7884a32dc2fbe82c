/*
 * Application exception that always carries the fixed message "Invalid Parameter".
 */
using System;

namespace SevenZip
{
    internal class InvalidParamException: ApplicationException
    {
        public InvalidParamException():
            base("Invalid Parameter")
        {
        }
    }
}
