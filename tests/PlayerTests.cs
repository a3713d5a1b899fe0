/*
 * Checks that events raised through MediaPlayer.Player's Fire method reach handlers registered
 * with the WMP interop event providers or the AxWindowsMediaPlayer control. Each test makes a
 * fresh player and attaches providers or a control to it. It then registers handlers, fires an
 * event on one interface type and asserts which handlers ran. Together the tests cover duplicate
 * adds, partial and full removal, re-adding after the last removal, provider disposal, and the
 * sender and arguments of control events.
 */
using System;
using System.Collections.Generic;
using AxWMPLib;
using WMPLib;
using Xunit;

namespace Tests
{
    public class PlayerTests
    {
        [Fact]
        public void FiredEventReachesItsHandlerWithItsArgumentsOncePerAdd()
        {
            MediaPlayer.Player player = new MediaPlayer.Player();
            _WMPCoreEvents_EventProvider core = new _WMPCoreEvents_EventProvider(player);
            List<string> calls = new List<string>();
            _WMPCoreEvents_PositionChangeEventHandler position = (oldPosition, newPosition) => calls.Add(oldPosition + ">" + newPosition);
            // Adding the same delegate twice registers it twice, so one fired event calls it
            // twice.
            core.add_PositionChange(position);
            core.add_PositionChange(position);
            // This handler belongs to a different event and must stay silent, which the two-entry
            // list below confirms.
            core.add_PlayStateChange(NewState => calls.Add("state " + NewState));

            player.Fire<_WMPCoreEvents>(events => events.PositionChange(1.5, 2));
            Assert.Equal(new[] { "1.5>2", "1.5>2" }, calls);
        }

        [Fact]
        public void RemovedHandlerIsNotCalledAndAddWorksAgainAfterTheLastRemove()
        {
            MediaPlayer.Player player = new MediaPlayer.Player();
            _WMPCoreEvents_EventProvider core = new _WMPCoreEvents_EventProvider(player);
            IWMPCustomSliderCtrlEvents_EventProvider slider = new IWMPCustomSliderCtrlEvents_EventProvider(player);
            int coreCalls = 0, sliderCalls = 0;
            _WMPCoreEvents_EndOfStreamEventHandler end = Result => coreCalls++;
            IWMPCustomSliderCtrlEvents_ondragendEventHandler drag = () => sliderCalls++;
            // Fires one event on each interface, so both providers are checked in every round.
            Action fire = () =>
            {
                player.Fire<_WMPCoreEvents>(events => events.EndOfStream(0));
                player.Fire<IWMPCustomSliderCtrlEvents>(events => events.ondragend());
            };
            core.add_EndOfStream(end);
            core.add_EndOfStream(end);
            slider.add_ondragend(drag);
            // Removing once drops only one of the two core registrations, so after this fire both
            // counters are 1.
            core.remove_EndOfStream(end);
            fire();
            Assert.Equal(new[] { 1, 1 }, new[] { coreCalls, sliderCalls });

            // This drops the last core registration and the slider's only one, so the next fire
            // leaves both counters at 1.
            core.remove_EndOfStream(end);
            slider.remove_ondragend(drag);
            fire();
            Assert.Equal(new[] { 1, 1 }, new[] { coreCalls, sliderCalls });

            // Adding after the last removal must register again, so the next fire raises both
            // counters to 2.
            core.add_EndOfStream(end);
            slider.add_ondragend(drag);
            fire();
            Assert.Equal(new[] { 2, 2 }, new[] { coreCalls, sliderCalls });
        }

        [Fact]
        public void DisposeUnadvisesTheSinks()
        {
            MediaPlayer.Player player = new MediaPlayer.Player();
            _WMPCoreEvents_EventProvider core = new _WMPCoreEvents_EventProvider(player);
            IWMPCustomSliderCtrlEvents_EventProvider slider = new IWMPCustomSliderCtrlEvents_EventProvider(player);
            int calls = 0;
            core.add_StatusChange(() => calls++);
            slider.add_ondragbegin(() => calls++);
            // Disposing the providers detaches them from the player, so the handlers added above
            // are never reached even though they were never removed.
            core.Dispose();
            slider.Dispose();

            player.Fire<_WMPCoreEvents>(events => events.StatusChange());
            player.Fire<IWMPCustomSliderCtrlEvents>(events => events.ondragbegin());
            Assert.Equal(0, calls);
        }

        [Fact]
        public void ControlEventArrivesWithTheControlAsSender()
        {
            MediaPlayer.Player player = new MediaPlayer.Player();
            using (AxWindowsMediaPlayer control = new AxWindowsMediaPlayer())
            {
                object sender = null;
                _WMPOCXEvents_KeyDownEvent args = null;
                // Connecting the control's sink to the player lets events fired on _WMPOCXEvents
                // surface as the control's .NET events.
                control.CreateSink(player);
                control.KeyDownEvent += (s, e) => { sender = s; args = e; };

                player.Fire<_WMPOCXEvents>(events => events.KeyDown(65, 1));
                // The sender is the control itself, and the two fired values arrive in the event
                // args fields in their order.
                Assert.Same(control, sender);
                Assert.Equal(new short[] { 65, 1 }, new[] { args.nKeyCode, args.nShiftState });
            }
        }
    }
}
