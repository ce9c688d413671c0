/*
 * Keeps a running total in an XML file shared between processes, stored in a RetryCount element
 * under a Settings root. SaveIntValue adds its argument to the stored total and writes the sum
 * back. GetIntValue reads the total and returns 0 when the file or element is missing or the read
 * fails. Both hold a named mutex around their file access, so instances and processes that use it
 * take turns.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;

namespace CommonAPI
{
    public class JobsOverviewOperations
    {
        /// <summary>
        /// A named mutex, so all instances on the machine share it. It is created unowned.
        /// </summary>
        Mutex m_objMutex = new Mutex(false, "MTXUO");

        public void SaveIntValue(int value)
        {
            try
            {
                // This thread takes the mutex before calling GetIntValue, which takes it again. A
                // Mutex lets its owning thread re-enter, and GetIntValue's release leaves this
                // outer hold in place.
                m_objMutex.WaitOne();

                // For example, a stored 5 and a value of 3 write 8.
                value = value + GetIntValue();

                XDocument doc;
                string filePath = PathHelper.GetAllJobsCountFilePath();

                if (File.Exists(filePath))
                {
                    doc = XDocument.Load(filePath);
                }
                else
                {
                    doc = new XDocument(
                        new XElement("Settings")
                    );
                }

                XElement intElement = doc.Root.Element("RetryCount");
                if (intElement != null)
                {
                    intElement.Value = value.ToString();
                }
                else
                {
                    doc.Root.Add(
                        new XElement("RetryCount", value)
                    );
                }

                doc.Save(filePath);
                return;
            }
            catch (Exception)
            {
                // Errors are swallowed, and the stored total changes only if Save succeeded.
                return;
            }
            finally
            {
                try
                {
                    m_objMutex.ReleaseMutex();
                }
                catch (Exception) { }
            }
        }

        public int GetIntValue()
        {
            int value = 0;
            try
            {
                string filePath = PathHelper.GetAllJobsCountFilePath();

                m_objMutex.WaitOne();
                if (!File.Exists(filePath))
                {
                    // The finally block still releases the mutex on this early return.
                    return 0;
                }

                var doc = XDocument.Load(filePath);
                // The nullable cast gives null for a missing element, so the result is 0.
                // Non-numeric text throws and reaches the catch, which also leaves 0.
                value = ((int?)doc.Root.Element("RetryCount")).GetValueOrDefault();

                return value;
            }
            catch (Exception)
            {
            }
            finally
            {
                try
                {
                    m_objMutex.ReleaseMutex();
                }
                catch (Exception) { }
            }
            return value;
        }
    }
}
