using System;
using AxWMPLib;
using WMPLib;

namespace Host
{
    static partial class Program
    {
        /// <summary>
        /// The stand-in player fires core, slider and control events through the event providers
        /// and the control; every handler prints its call. The PlayStateChange handler is then
        /// removed and the events are fired again.
        /// </summary>
        static int Player(string[] args)
        {
            MediaPlayer.Player player = new MediaPlayer.Player();
            _WMPCoreEvents_EventProvider core = new _WMPCoreEvents_EventProvider(player);
            IWMPCustomSliderCtrlEvents_EventProvider slider = new IWMPCustomSliderCtrlEvents_EventProvider(player);
            using (AxWindowsMediaPlayer control = new AxWindowsMediaPlayer { Name = "player1" })
            {
                // The handler is kept in a variable because removal needs this same delegate; a
                // second lambda written later would be a different delegate and remove nothing.
                _WMPCoreEvents_PlayStateChangeEventHandler playState = NewState => Console.WriteLine("  core PlayStateChange: NewState=" + NewState);
                core.add_PlayStateChange(playState);
                core.add_PositionChange((oldPosition, newPosition) => Console.WriteLine("  core PositionChange: oldPosition=" + oldPosition + " newPosition=" + newPosition));
                core.add_ScriptCommand((scType, Param) => Console.WriteLine("  core ScriptCommand: scType=" + scType + " Param=" + Param));
                slider.add_ondragbegin(() => Console.WriteLine("  slider ondragbegin"));
                slider.add_onpositionchange(() => Console.WriteLine("  slider onpositionchange"));
                // CreateSink connects the control to the same player the providers use, so the
                // _WMPOCXEvents fired on it reach the control's handlers.
                control.CreateSink(player);
                control.PlayStateChange += (sender, e) => Console.WriteLine("  control PlayStateChange: sender=" + ((AxWindowsMediaPlayer)sender).Name + " newState=" + e.newState);
                control.ClickEvent += (sender, e) => Console.WriteLine("  control ClickEvent: sender=" + ((AxWindowsMediaPlayer)sender).Name + " nButton=" + e.nButton + " nShiftState=" + e.nShiftState + " fX=" + e.fX + " fY=" + e.fY);
                control.ErrorEvent += (sender, e) => Console.WriteLine("  control ErrorEvent: sender=" + ((AxWindowsMediaPlayer)sender).Name);

                FirePlayerEvents(player);
                Console.WriteLine("remove core PlayStateChange handler");
                core.remove_PlayStateChange(playState);
                // The second round differs from the first only in that the core PlayStateChange
                // handler has been removed.
                FirePlayerEvents(player);
            }
            core.Dispose();
            slider.Dispose();
            return 0;
        }

        /// <summary>
        /// Raises three events on each of the three interfaces through Fire, each call naming the
        /// interface and the method to invoke. No ondragend handler was added here, so that call
        /// has no handler of this program's to print.
        /// </summary>
        static void FirePlayerEvents(MediaPlayer.Player player)
        {
            Console.WriteLine("player fires core PlayStateChange(3), PositionChange(1.5, 42.25), ScriptCommand(\"URL\", \"caption.htm\")");
            player.Fire<_WMPCoreEvents>(events => events.PlayStateChange(3));
            player.Fire<_WMPCoreEvents>(events => events.PositionChange(1.5, 42.25));
            player.Fire<_WMPCoreEvents>(events => events.ScriptCommand("URL", "caption.htm"));
            Console.WriteLine("player fires slider ondragbegin, ondragend, onpositionchange");
            player.Fire<IWMPCustomSliderCtrlEvents>(events => events.ondragbegin());
            player.Fire<IWMPCustomSliderCtrlEvents>(events => events.ondragend());
            player.Fire<IWMPCustomSliderCtrlEvents>(events => events.onpositionchange());
            Console.WriteLine("player fires control PlayStateChange(3), Click(1, 0, 120, 80), Error()");
            player.Fire<_WMPOCXEvents>(events => events.PlayStateChange(3));
            player.Fire<_WMPOCXEvents>(events => events.Click(1, 0, 120, 80));
            player.Fire<_WMPOCXEvents>(events => events.Error());
        }
    }
}
