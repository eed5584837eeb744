/*
 * Runs a directory search on a child thread while the main thread prints each directory found,
 * handing items over through a queue guarded by one lock. The child's directory callback enqueues
 * and pulses, and its file callback prints under the same lock so that output from the two threads
 * stays separate. When the search finishes, the child enqueues a "quit" marker, which ends the
 * main loop before it joins the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MT4Q2
{
    class Program
    {
        Queue<string> Q = new Queue<string>();
        object syncObj = new object();

        private Program(string path, string file)
        {
            path_ = path;
            file_ = file;
        }
        // queue directories as they are discovered

        private void doDirs(string dir)
        {
            lock (syncObj)
            {
                Q.Enqueue(dir);
                // Pulse wakes the main thread if it is blocked in Monitor.Wait, and that thread
                // runs only after this lock is released.
                Monitor.Pulse(syncObj);
            }
        }
        // display files as they are found

        private void doFiles(string file)
        {
            lock (syncObj)
            {
                Console.Write("\n    found: {0}", file);
            }
        }

        string path_;
        string file_;

        // execute search in a child thread

        void threadProc()
        {
            Navigate nav = new Navigate();
            nav.dirEventDelegate = doDirs;
            nav.fileEventDelegate = doFiles;
            nav.Search(path_, file_);
            // This runs after Search returns, and the callbacks run on this same thread, so the
            // marker is the last item the main loop receives.
            lock (syncObj)
            {
                Q.Enqueue("quit");
                Monitor.Pulse(syncObj);
            }
        }

        static void Main(string[] args)
        {
            Program p = new Program("c:\\temp", "*.cs");
            Thread t = new Thread(p.threadProc);

            t.Start();

            while (true)
            {
                lock (p.syncObj)
                {
                    // wait until some directories are found

                    if (p.Q.Count == 0)
                        Monitor.Wait(p.syncObj);
                    // Dequeue runs while the lock is held, so the child cannot change the queue at
                    // the same moment.
                    string item = p.Q.Dequeue();
                    Console.Write("\n  Directory: {0}", item);
                    // The marker is printed as a directory line before the loop exits.
                    if (item == "quit")
                        break;
                }
            }
            t.Join();
            Console.Write("\n\n");
        }
    }
}
