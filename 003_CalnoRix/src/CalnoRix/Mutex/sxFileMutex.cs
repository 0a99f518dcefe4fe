/*
 * Implements a lock shared between processes or instances through one file holding a single line
 * with a time stamp and the owner's mutex id. CanRun creates the file when it is absent and
 * otherwise defers to TryTakeMutex. TryTakeMutex keeps ownership when the stored id matches, takes
 * over when the stored stamp is older than the timeout or the file cannot be parsed, and otherwise
 * refuses. An owner must call UpdateTimeStamp more often than the timeout to keep others from
 * taking over, and ReleaseMutex or Dispose deletes the file once this instance holds it. The
 * nested MutexInfo reads, writes and ages the file's line.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using CalnoRix.Servers;

namespace CalnoRix.Mutex
{
    /// <summary>
    /// Mutex based on File
    /// </summary>
    public class sxFileMutex : IDisposable
    {
        #region Atrributes
        /// <summary>
        /// Default timeout, used by the constructor that takes no timeout.
        /// </summary>
        int iTimeoutTimerInMinutes = 10;
        string mutexId;
        string sMutexFilename;
        string mutexSDirectoryName;
        /// <summary>
        /// Minutes after the last written stamp before another id may take the mutex over; zero is
        /// allowed, negatives are rejected.
        /// </summary>
        int iTimeoutInMinutes;
        #endregion Atrributes

        #region Properties
        /// <summary>
        /// Identifier of the mutex. Two sxFileMutexs with the same MutexId use the same mutex
        /// </summary>
        public string sMutexId { get { return this.mutexId; } set { this.mutexId = value; } }

        string GetMutexFilename() { return this.sMutexFilename; }
        void SetMutexFilename(string value) { this.sMutexFilename = value; }

        string GetMutexDirectoryName() { return this.mutexSDirectoryName; }
        void SetMutexDirectoryName(string value) { this.mutexSDirectoryName = value; }
        
        int GetTimeoutInMinutes() { return this.iTimeoutInMinutes; }
        void SetTimeoutInMinutes(int value) { this.iTimeoutInMinutes = value; }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// The first and third constructors always allow a missing directory to be created; the
        /// third also applies the ten-minute default timeout.
        /// </summary>
        public sxFileMutex(string sMutexFilePath, string sMutexId, int iTimeoutInMinutes)
        {
            iTimeoutTimerInMinutes = 10;
            new_CalnoRixFileMutex(sMutexFilePath, sMutexId, iTimeoutInMinutes, true);
        }
        public sxFileMutex(string sMutexFilePath, string sMutexId, int iTimeoutInMinutes, Boolean bCreateMutexDirectoryIfNeeded)
        {
            iTimeoutTimerInMinutes = 10;
            new_CalnoRixFileMutex(sMutexFilePath, sMutexId, iTimeoutInMinutes, bCreateMutexDirectoryIfNeeded);
        }
        public sxFileMutex(string sMutexFilePath, string sMutexId)
        {
            iTimeoutTimerInMinutes = 10;
            new_CalnoRixFileMutex(sMutexFilePath, sMutexId, iTimeoutTimerInMinutes, true); //Timout Period: 10 Minutes
        }
        /// <summary>
        /// Stores the settings, then validates them; any failure, including a failed directory
        /// creation, is rethrown wrapped as "Failed to create new sxFileMutex". Only the directory
        /// may be created here, not the mutex file, so construction never takes the mutex.
        /// </summary>
        void new_CalnoRixFileMutex(string sMutexFilePath, string sMutexId, int iTimeoutInMinutes, Boolean bCreateMutexDirectoryIfNeeded)
        {
            try
            {
                this.sMutexId = sMutexId;
                this.SetMutexFilename(sMutexFilePath);
                this.SetTimeoutInMinutes(iTimeoutInMinutes);

                if (string.IsNullOrEmpty(this.sMutexId))
                {
                    throw new Exception("MutexId cannot be null or empty");
                }

                if (string.IsNullOrEmpty(this.GetMutexFilename()))
                {
                    throw new Exception("FileName cannot be null (If no file is specified you should use another Constructor)");
                }

                if (iTimeoutInMinutes < 0)
                {
                    throw new Exception("Timeout should not be less than zero");
                }

                // Only the directory is checked here; the mutex file itself is looked at later by
                // CanRun and TryTakeMutex.
                this.SetMutexDirectoryName(Path.GetDirectoryName(sMutexFilePath));

                if (!Directory.Exists(this.GetMutexDirectoryName()))
                {
                    if (bCreateMutexDirectoryIfNeeded)
                    {
                        try
                        {
                            Directory.CreateDirectory(this.GetMutexDirectoryName());
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Failed to create Directory: '" + this.GetMutexDirectoryName() + "'", ex);
                        }
                    }
                    else
                    {
                        throw new Exception("Directory does not exist, You should set 'bCreateIfNeeded = true', so you give this Directory a permission to be created by the object or, you can do it manually.");
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to create new sxFileMutex", ex);
            }
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Returns whether this mutex can run
        /// If it does not have a mutex, or has its own mutex then it returns true
        /// If another mutex is running, then it returns false
        /// </summary>
        /// <returns>Whether this mutex can run</returns>
        public bool CanRun()
        {
            try
            {
                // The file is created only if it does not exist yet, so of two callers only one
                // creates it and runs; the other has just met a new holder and does not run.
                if (!File.Exists(this.GetMutexFilename()))
                {
                    return MutexInfo.CreateMutex(this.sMutexId, this.GetMutexFilename());
                }
                // The file already exists, so this only succeeds if this id owns it, its stamp has
                // expired or it is unreadable.
                return this.TryTakeMutex();
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to determine whether this mutex can run or not", ex);
            }
        }

        /// <summary>
        /// Updates the time stamp if this mutex owns the mutex
        /// Also returns whether this mutex can run
        /// </summary>
        /// <returns>Whether this mutex can run</returns>
        public bool UpdateTimeStamp()
        {
            try
            {
                // Refreshing and checking are one operation: the stamp is rewritten only when
                // TryTakeMutex finds this instance may hold the mutex, and false means another
                // live owner has it or the file is missing.
                return this.TryTakeMutex();
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to update timestamp or this mutex", ex);
            }
        }

        /// <summary>
        /// Releases this mutex
        /// </summary>
        public void ReleaseMutex()
        {
            try
            {
                // Deletes the file only after this instance has rewritten it; when another
                // unexpired id owns it, or it is already gone, nothing happens.
                if (this.TryTakeMutex())
                {
                    File.Delete(this.GetMutexFilename());
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to release mutex", ex);
            }
        }
        #endregion Methods

        #region Auxilary Methods
        /// <summary>
        /// Takes the mutex if it is owned by this instance, has expired or its file is invalid
        /// </summary>
        /// <returns>Whether this instance holds the mutex</returns>
        bool TryTakeMutex()
        {
            // No exception leaves this method: a missing file, a file still locked by a concurrent
            // CreateMutex, or a failed rewrite all end in a debug message and false.
            try
            {
                MutexInfo oMutexInfo = new MutexInfo(this.GetMutexFilename());
                // Ids are compared ignoring case, so "Job" and "JOB" count as the same owner.
                if (oMutexInfo.GetMutexId().ToLower() == this.sMutexId.ToLower())
                {
                    return this.ForceMutex(); // Own mutex: refresh its time stamp
                }
                // Example: a stamp written at 14:05:30 with a ten-minute timeout can be taken over
                // by any id once Now is strictly later than 14:15:30.
                if (oMutexInfo.IsExpired(this.GetTimeoutInMinutes()))
                {
                    return this.ForceMutex(); // Another mutex has expired: take it over
                }
                return false;
            }
            catch (InvalidMutexFileException)
            {
                try
                {
                    // An empty first line, a line without a comma or a bad time stamp lands here,
                    // and the file is treated as free.
                    return this.ForceMutex(); // The mutex file could not be read: overwrite it
                }
                catch (Exception ex)
                {
                    Debug.Write("Failed to overwrite the invalid mutex file: " + ex.Message);
                    if (ex.InnerException != null)
                    {
                        Debug.Write(" Inner exception: " + ex.InnerException.Message);
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                Debug.Write("Failed to check the mutex: " + ex.Message);
                if (ex.InnerException != null)
                {
                    Debug.Write(" Inner exception: " + ex.InnerException.Message);
                }
                return false;
            }
        }

        bool ForceMutex()
        {
            try
            {
                // Overwrites the file whether or not another id holds it, so callers must decide
                // ownership first.
                return MutexInfo.ForceMutex(this.sMutexId, this.GetMutexFilename());
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to write the mutex file", ex);
            }
        }

        /// <summary>
        /// Parses and produces the file's single line, "ddMMyyyyHHmmss,id" in local time with
        /// whole-second precision, and performs the low-level file writes.
        /// </summary>
        class MutexInfo
        {
            const string FormatPattern = "{0},{1}";
            const string TimeStampFormat = "ddMMyyyyHHmmss";

            char cSeparator = ',';

            DateTime dtTimeStamp;
            string sMutexId;
            string sData;

            public DateTime GetTimeStamp() { return this.dtTimeStamp; }
            public void SetTimeStamp(DateTime value) { this.dtTimeStamp = value; }

            public string GetMutexId() { return this.sMutexId; }
            public void SetMutexId(string value) { this.sMutexId = value; }

            public string GetData() { return this.sData; }
            public void SetData(string value) { this.sData = value; }

            public MutexInfo(string mutexFilePath)
            {
                try
                {
                    if (string.IsNullOrEmpty(mutexFilePath))
                    {
                        throw new Exception("Mutex file path cannot be null or empty");
                    }

                    if (!File.Exists(mutexFilePath))
                    {
                        throw new Exception("Mutex file does not exist");
                    }

                    string sLine = null;

                    // Only the first line is read; anything after it is ignored.
                    using (StreamReader reader = new StreamReader(mutexFilePath))
                    {
                        sLine = reader.ReadLine();
                        reader.Close();
                    }

                    this.Parse(sLine);
                }
                catch (InvalidMutexFileException)
                {
                    // Parse errors pass through unchanged so TryTakeMutex can tell an unreadable
                    // file from a missing or locked one, which arrives wrapped in a plain
                    // Exception.
                    throw;
                }
                catch (Exception ex)
                {
                    throw new Exception("Failed to create a new MutexInfo instance", ex);
                }
            }

            void Parse(string str)
            {
                try
                {
                    if (string.IsNullOrEmpty(str))
                    {
                        throw new Exception("ToParse cannot be null or empty");
                    }
                    // The text before the first comma is the stamp and the second piece, trimmed,
                    // is the id; anything after a second comma is dropped, and with no comma at
                    // all reading the second piece throws and becomes InvalidMutexFileException.
                    string[] sLines = str.Split(cSeparator);
                    if (sLines == null)
                    {
                        throw new InvalidMutexFileException();
                    }
                    else if (sLines.Length < 1)
                    {
                        throw new InvalidMutexFileException();
                    }
                    else
                    {
                        this.SetTimeStamp(DateTime.ParseExact(sLines[0], "ddMMyyyyHHmmss", CultureInfo.InvariantCulture));
                        this.SetMutexId(sLines[1].Trim());
                    }
                }
                catch
                {
                    // Every parse failure, including the empty-line check above, is reported as
                    // the same invalid-file exception.
                    throw new InvalidMutexFileException();
                }
            }

            public MutexInfo(DateTime timeStamp, string mutexId)
            {
                try
                {
                    this.SetTimeStamp(timeStamp);
                    this.SetMutexId(mutexId);
                }
                catch (Exception ex)
                {
                    throw new Exception("Failed to create new MutexInfo instance with timeStamp and mutexId", ex);
                }
            }

            public override string ToString()
            {
                // The same layout Parse expects, using the invariant culture so the stamp does not
                // depend on locale settings.
                string str = string.Format("{0},{1}", this.GetTimeStamp().ToString("ddMMyyyyHHmmss", CultureInfo.InvariantCulture), this.GetMutexId());
                return str;
            }

            public static bool ForceMutex(string mutexId, string mutexFileName)
            {
                try
                {
                    // append is false, so the whole file is replaced by one fresh line with the
                    // current time.
                    using (StreamWriter writer = new StreamWriter(mutexFileName, false))
                    {
                        writer.WriteLine(new MutexInfo(DateTime.Now, mutexId).ToString());
                        writer.Close();
                    }
                    // Success is judged only by the file existing after the write.
                    return File.Exists(mutexFileName);
                }
                catch (Exception ex)
                {
                    throw new Exception("Failed to force mutex", ex);
                }
            }

            /// <summary>
            /// Writes the file only if it does not exist. Returns false when another caller has
            /// created it first; the file stays locked until its line is written.
            /// </summary>
            public static bool CreateMutex(string mutexId, string mutexFileName)
            {
                FileStream oStream;
                try
                {
                    // CreateNew fails when the file already exists, which makes check-and-create a
                    // single step; FileShare.None keeps other readers out until the line is
                    // written, and such a reader gets false from TryTakeMutex.
                    oStream = new FileStream(mutexFileName, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                }
                catch (IOException ex)
                {
                    // An IOException with the file present means another caller created it first;
                    // any other IO failure is reported as an error.
                    if (File.Exists(mutexFileName)) return false;
                    throw new Exception("Failed to create mutex", ex);
                }
                try
                {
                    using (StreamWriter writer = new StreamWriter(oStream))
                    {
                        writer.WriteLine(new MutexInfo(DateTime.Now, mutexId).ToString());
                        writer.Close();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    throw new Exception("Failed to create mutex", ex);
                }
            }

            public bool IsExpired(int iTimeoutInMinutes)
            {
                try
                {
                    DateTime oNow = System.DateTime.Now;
                    // Local time is used on both sides, matching the stamp written by ForceMutex
                    // and CreateMutex.
                    return this.GetTimeStamp().AddMinutes(iTimeoutInMinutes) < oNow;
                }
                catch (Exception ex)
                {
                    throw new Exception("Failed to determine whether the mutex is expired or not", ex);
                }
            }
        }
        /// <summary>
        /// Marks a mutex file whose line cannot be parsed, which TryTakeMutex treats as free to
        /// overwrite.
        /// </summary>
        class InvalidMutexFileException : Exception { }
        #endregion Auxilary Methods


        #region Interface method(s)
        /// <summary>
        /// Releases on disposal and swallows every error, so leaving a using block never throws;
        /// the file is left alone if another live id owns it.
        /// </summary>
        public void Dispose()
        {
            try
            {
                ReleaseMutex();
            }
            catch { }
        }
        #endregion Interface method(s)
    }
}
