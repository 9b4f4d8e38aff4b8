using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using LimeLight.LLDataStructure;
using Sanford.Multimedia.Midi;
using Xunit;

namespace LimeLight.Tests
{
    public class MidiTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        /// <summary>The MIDI input the program keeps (AppController.RefreshDevices), started.</summary>
        private static MidiInputDevice OpenInput()
        {
            AppController.RefreshDevices();
            MidiInputDevice input = AppController.activeDevices.OfType<MidiInputDevice>().Single();
            Assert.True(input.IsConnected);
            input.StartDevice();
            return input;
        }

        [Fact]
        public void AMessageSentOnTheMidiOutputComesBackOnTheMidiInput()
        {
            TestProgram.OpenShow(AccessLevel2.Dmx);
            MidiInputDevice input = OpenInput();
            var received = new BlockingCollection<ControlChangedEventArgs>();
            ControlChangedEventHandler listener = (sender, e) => received.Add(e);
            input.InputReceived += listener;
            try
            {
                using (MidiOutput output = new MidiOutput(0))
                    output.Send(new ChannelMessageValue(ChannelCommand.NoteOn, 9, 60, 100));
                Assert.True(received.TryTake(out ControlChangedEventArgs e, Wait));
                ChannelMessageSpec spec = (ChannelMessageSpec)e.DeviceSpecificObject;
                Assert.Equal("NoteOn", spec.CommandName);
                Assert.Equal(9, spec.FirstData);
                Assert.Equal(60, spec.SecondData);
                Assert.Equal(100, spec.Velocity);
                Assert.Equal(100, e.ControlValue);
            }
            finally
            {
                input.InputReceived -= listener;
            }
        }

        [Fact]
        public void AMidiNoteMappedToAHotKeyFiresItsAction()
        {
            ShowData show = TestProgram.OpenShow(AccessLevel2.Dmx);
            show.SetMasterLevel(0.4f);
            show.SetGridLevel(0.9f);
            MidiInputDevice input = OpenInput();
            var received = new BlockingCollection<ControlChangedEventArgs>();
            ControlChangedEventHandler listener = (sender, e) => received.Add(e);
            input.InputReceived += listener;
            HotkeyControlMap map = null;
            try
            {
                using (MidiOutput output = new MidiOutput(0))
                {
                    ChannelMessageValue note = new ChannelMessageValue(ChannelCommand.NoteOn, 2, 36, 127);
                    // The control is learnt from the device, as the device dialog captures it.
                    output.Send(note);
                    Assert.True(received.TryTake(out ControlChangedEventArgs learnt, Wait));
                    Assert.Equal(0.4f, show.GetMasterLevel());

                    HotKeyBinding binding = new HotKeyBinding(true) { Action = __HotKeyAction.Toggle, ItemType = __ControledItemType.Master };
                    map = new HotkeyControlMap(input, "Toggle", binding, learnt.ControlIdentifier, string.Empty, 0);
                    input.MappableControls.Add(map);
                    show.AddControlMap(map);
                    show.AddHotkey(binding);

                    // Another note on the same channel is not the mapped control.
                    output.Send(new ChannelMessageValue(ChannelCommand.NoteOn, 2, 37, 127));
                    Assert.True(received.TryTake(out _, Wait));
                    Assert.Equal(0.4f, show.GetMasterLevel());

                    // The mapped note toggles the master to the grid level and back.
                    output.Send(note);
                    Assert.True(received.TryTake(out _, Wait));
                    Assert.Equal(0.9f, show.GetMasterLevel());
                    output.Send(note);
                    Assert.True(received.TryTake(out _, Wait));
                    Assert.Equal(0.4f, show.GetMasterLevel());
                }
            }
            finally
            {
                input.InputReceived -= listener;
                if (map != null)
                    input.MappableControls.Remove(map);
            }
        }

        [Fact]
        public void TheInputHandsOnChannelMessagesOnlyAndStaysTheOneTheProgramKeeps()
        {
            TestProgram.OpenShow(AccessLevel2.Dmx);
            MidiInputDevice input = OpenInput();
            // A second look for devices keeps the open input rather than opening it again.
            AppController.RefreshDevices();
            Assert.Same(input, AppController.activeDevices.OfType<MidiInputDevice>().Single());
            // An id past the installed inputs gives a device that is not connected.
            Assert.False(new MidiInputDevice(DeviceCounter.GetDeviceCount()).IsConnected);

            var received = new BlockingCollection<ControlChangedEventArgs>();
            ControlChangedEventHandler listener = (sender, e) => received.Add(e);
            input.InputReceived += listener;
            try
            {
                using (MidiOutput output = new MidiOutput(0))
                {
                    output.SendSysEx(StatusCode.Delta);
                    output.Send(new ChannelMessageValue(ChannelCommand.PitchWheel, 15, 0, 64));
                    output.Send(new ChannelMessageValue(ChannelCommand.NoteOff, 15, 0, 0));
                }
                Assert.True(received.TryTake(out ControlChangedEventArgs first, Wait));
                Assert.True(received.TryTake(out ControlChangedEventArgs second, Wait));
                Assert.False(received.TryTake(out _, TimeSpan.FromMilliseconds(200)));
                Assert.Equal("PitchWheel", ((ChannelMessageSpec)first.DeviceSpecificObject).CommandName);
                Assert.Equal(64, first.ControlValue);
                Assert.Equal(15, ((ChannelMessageSpec)second.DeviceSpecificObject).FirstData);
                // Each command, channel and first data byte is a control of its own.
                Assert.NotEqual(first.ControlIdentifier, second.ControlIdentifier);
            }
            finally
            {
                input.InputReceived -= listener;
            }
        }

        [Fact]
        public void AChannelMessagePacksStatusChannelAndDataAndRefusesWhatDoesNotFit()
        {
            ChannelMessageValue note = new ChannelMessageValue(ChannelCommand.NoteOn, 3, 60, 100);
            Assert.Equal(0x93, note.GetCount());
            Assert.Equal(0x643C93, note.GetValue());
            Assert.Equal(new byte[] { 0x93, 0x3C, 0x64, 0 }, note.GetBytes());
            // What comes in from the driver is read back the same way.
            ChannelMessageValue parsed = new ChannelMessageValue(0x7F40B5);
            Assert.Equal(ChannelCommand.Controller, parsed.GetChannelCommand());
            Assert.Equal(5, parsed.GetData());
            Assert.Equal(64, parsed.GetData1());
            Assert.Equal(127, parsed.GetData2());
            Assert.Equal(new ChannelMessageValue(ChannelCommand.Controller, 5, 64, 127), parsed);

            Assert.Equal(0x05C0, new ChannelMessageValue(ChannelCommand.ProgramChange, 0, 5).GetValue());
            Assert.Equal(1, ChannelMessageValue.GetChannelCommandLength(ChannelCommand.ProgramChange));
            Assert.Equal(1, ChannelMessageValue.GetChannelCommandLength(ChannelCommand.ChannelPressure));
            Assert.Equal(2, ChannelMessageValue.GetChannelCommandLength(ChannelCommand.PitchWheel));

            Assert.Throws<ArgumentOutOfRangeException>(() => new ChannelMessageValue(ChannelCommand.NoteOn, 16, 60, 100));
            Assert.Throws<ArgumentOutOfRangeException>(() => new ChannelMessageValue(ChannelCommand.NoteOn, -1, 60, 100));
            Assert.Throws<ArgumentOutOfRangeException>(() => new ChannelMessageValue(ChannelCommand.NoteOn, 0, 128, 100));
            Assert.Throws<ArgumentOutOfRangeException>(() => new ChannelMessageValue(ChannelCommand.NoteOn, 0, 60, 128));
            Assert.Throws<ArgumentOutOfRangeException>(() => new ChannelMessageValue(ChannelCommand.NoteOn, 0, 60, -1));
        }

        [Fact]
        public void AFeedbackSpecTakesACommandAndTwoNumbersAndRefusesOtherShapes()
        {
            ChannelMessageSpec spec = new ChannelMessageSpec("NoteOn_4_61", 0.5f);
            Assert.Equal(ChannelCommand.NoteOn, spec.ParseCommand());
            Assert.Equal(4, spec.FirstData);
            Assert.Equal(61, spec.SecondData);
            Assert.Equal(63, spec.Velocity);
            Assert.Equal(127, new ChannelMessageSpec("PitchWheel_0_1", 1f).Velocity);
            // A name the command list lacks is taken as a controller.
            Assert.Equal(ChannelCommand.Controller, new ChannelMessageSpec("noteon_4_61", 0f).ParseCommand());

            Assert.ThrowsAny<Exception>(() => new ChannelMessageSpec("NoteOn_4", 1f));
            Assert.ThrowsAny<Exception>(() => new ChannelMessageSpec("NoteOn_4_61_2", 1f));
            Assert.ThrowsAny<Exception>(() => new ChannelMessageSpec("NoteOn_four_61", 1f));
        }

        private static byte[] Bytes(params int[] values)
        {
            return values.Select(v => (byte)v).ToArray();
        }

        private static byte[] Header(int format, int tracks, int division)
        {
            return Bytes(0x4D, 0x54, 0x68, 0x64, 0, 0, 0, 6, format >> 8, format & 0xFF, tracks >> 8, tracks & 0xFF, (division >> 8) & 0xFF, division & 0xFF);
        }

        private static byte[] Track(params int[] events)
        {
            int n = events.Length;
            return Bytes(0x4D, 0x54, 0x72, 0x6B, n >> 24, (n >> 16) & 0xFF, (n >> 8) & 0xFF, n & 0xFF).Concat(Bytes(events)).ToArray();
        }

        private static string WriteFile(params byte[][] parts)
        {
            string file = Path.Combine(Path.GetTempPath(), "limelight-test-" + Guid.NewGuid().ToString("N") + ".mid");
            File.WriteAllBytes(file, parts.SelectMany(p => p).ToArray());
            return file;
        }

        [Fact]
        public void AMidiFileIsReadIntoTracksOfTimedMessages()
        {
            string file = WriteFile(Header(1, 2, 96),
                Track(0x00, 0x90, 0x3C, 0x64,          // note on, channel 0
                      0x81, 0x48, 0x3E, 0x50,          // 200 ticks later, running status
                      0x00, 0xFF, 0x51, 0x03, 0x07, 0xA1, 0x20, // tempo
                      0x0A, 0xC5, 0x07,                // program change, one data byte
                      0x04, 0xFF, 0x2F, 0x00),         // end of track 4 ticks on
                Track(0x00, 0xB1, 0x07, 0x7F, 0x00, 0xFF, 0x2F, 0x00));
            RecordFile midi = new RecordFile();
            midi.LoadFile(file);
            Assert.Equal(2, midi.Count);
            Assert.Equal(1, midi.GetFlags());
            Assert.Equal(96, midi.GetVersion());
            Assert.Equal(DivisionType.Ppqn, midi.GetMetadata());

            Record track = midi.GetItem(0);
            HierarchyNode[] nodes = track.Nodes().ToArray();
            Assert.Equal(new[] { 0, 200, 200, 210, 215 }, nodes.Select(n => n.GetIndex()).ToArray());
            Assert.Equal(0x643C90, ((ChannelMessageValue)nodes[0].GetSource()).GetValue());
            Assert.Equal(0x503E90, ((ChannelMessageValue)nodes[1].GetSource()).GetValue());
            Assert.Equal(new ByteMessage(BlockKind.Tempo, Bytes(0x07, 0xA1, 0x20)), nodes[2].GetSource());
            Assert.Equal(0x07C5, ((ChannelMessageValue)nodes[3].GetSource()).GetValue());
            Assert.Equal(215, track.Length());
            Assert.Equal(0x7F07B1, ((ChannelMessageValue)midi.GetItem(1).GetNode(0).GetSource()).GetValue());
        }

        [Fact]
        public void AMidiFileThatBreaksTheFormatIsRefusedAndTheLoadedOneKept()
        {
            RecordFile midi = new RecordFile();
            midi.LoadFile(WriteFile(Header(0, 1, 48), Track(0x00, 0xFF, 0x2F, 0x00)));
            Assert.Equal(48, midi.GetVersion());

            // Format 0 holds one track; formats stop at 3; a tick division is a multiple of 24.
            Assert.Throws<ArgumentException>(() => midi.LoadFile(WriteFile(Header(0, 2, 96))));
            Assert.Throws<ArgumentOutOfRangeException>(() => midi.LoadFile(WriteFile(Header(4, 1, 96))));
            Assert.Throws<ArgumentException>(() => midi.LoadFile(WriteFile(Header(1, 1, 100))));
            // A time-code division names 24, 25, 29 or 30 frames a second.
            Assert.Throws<ArgumentException>(() => midi.LoadFile(WriteFile(Header(1, 1, 0xE628))));
            // A track the header counts but the file lacks, a cut event, a chunk longer than the file.
            Assert.Throws<ApplicationFailure>(() => midi.LoadFile(WriteFile(Header(1, 1, 96))));
            Assert.Throws<ApplicationFailure>(() => midi.LoadFile(WriteFile(Header(1, 1, 96), Track(0x00, 0x90, 0x3C))));
            Assert.Throws<ApplicationFailure>(() => midi.LoadFile(WriteFile(Header(1, 1, 96), Bytes(0x4D, 0x54, 0x72, 0x6B, 0, 0, 1, 0, 0x00))));
            Assert.Equal(48, midi.GetVersion());
            Assert.Equal(0, midi.GetFlags());
            Assert.Equal(1, midi.Count);

            midi.LoadFile(WriteFile(Header(1, 1, 0xE728), Track(0x00, 0xFF, 0x2F, 0x00)));
            Assert.Equal(DivisionType.Smpte, midi.GetMetadata());
        }
    }
}
