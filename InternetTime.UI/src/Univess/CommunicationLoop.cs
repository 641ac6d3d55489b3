/*
 * Opens one serial listener per named port, all sharing a single command processor bound to the
 * given web service, and keeps every listener that opened so Stop can close it. Start returns the
 * names of the opened ports, each followed by two spaces, or an empty string when none opened.
 */
using System;
using System.Collections.Generic;

namespace InternetTime.UI.Univess
{
    public class CommunicationLoop
    {
        private readonly List<UnivessListener> _listeners = new List<UnivessListener>();

        public string Start(IEnumerable<string> ports, IInternetTime webservice)
        {
            var message = "";
            var processCommands = new ProcessCommands(webservice);
            foreach (var comPort in ports)
            {
                try
                {
                    var univessListener = new UnivessListener(processCommands.ProcessCommand);
                    if (univessListener.TryStartListen(comPort))
                    {
                        _listeners.Add(univessListener);
                        message += comPort + "  ";
                    }
                }
                catch (Exception)
                {
                }
            }
            return message;
        }

        public void Stop()
        {
            foreach (var univessListener in _listeners)
            {
                univessListener.StopListen();
            }
            // Clearing lets the next Start begin from an empty list.
            _listeners.Clear();
        }
    }
}
