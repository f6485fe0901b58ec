/*
 * Exception raised for an unwanted stored procedure return code. Its int-and-parameters
 * constructor builds the message from that code and, when parameters were passed, a listing of
 * each one's name and value.
 */
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System;
using System.Linq;

namespace System
{
    /// <summary>
    /// Servis baglantisindan donen islemin sonucu 1 veya -1 gibi bir sonuc dondurduyse bu hatalarin fırlatilmasi için kullanilmaktadir.
    /// </summary>
    public class CriticalSqlResultException : Exception
    {
        public CriticalSqlResultException(string message) : base(message)
        {

        }

        public CriticalSqlResultException(string message, Exception innerException) : base(message, innerException)
        {

        }

        public CriticalSqlResultException(int resultOfSqlCommand, params DbParameter[] parameters) : base(CreateStoredProcedureExceptionMessageString(resultOfSqlCommand, parameters))
        {

        }

        /// <summary>
        /// For a result of -1 and one parameter X valued 5, the message is a leading newline with
        /// the code line, then the header line, then a line reading X = 5.
        /// </summary>
        private static string CreateStoredProcedureExceptionMessageString(int resultOfSqlCommand, params DbParameter[] parameters)
        {
            string exceptionMessageString = string.Format("\nServis baglantisindaki hata ile donen deger : {0}", resultOfSqlCommand);
            if (parameters.Length > 0)
            {
                exceptionMessageString += Environment.NewLine + "StoredProcedure a gonderilen parametreler su sekildedir : ";
                // Each entry begins with Environment.NewLine, so entries appear one per line with
                // no trailing separator, and a null Value prints as empty.
                exceptionMessageString += string.Join(string.Empty, parameters.Select(parameter => string.Format("{0}{1} = {2}", Environment.NewLine, parameter.Name, parameter.Value)));
            }
            return exceptionMessageString;
        }
    }
}
