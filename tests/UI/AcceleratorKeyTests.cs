using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using com.PrineRex.WolfSenseUserInterface;
using Xunit;

namespace WolfSense.Tests.UI
{
    /// <summary>
    /// The main window's accelerator table: a key press builds a new AcceleratorKey and must find
    /// the entry stored under an equal one.
    /// </summary>
    public class AcceleratorKeyTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>The main window with only its accelerator table, filled by its own InitAccelerators.</summary>
        static WolfSenseMainWindow Window()
        {
            WolfSenseMainWindow w = (WolfSenseMainWindow)FormatterServices.GetUninitializedObject(typeof(WolfSenseMainWindow));
            typeof(WolfSenseMainWindow).GetField("_acceleratorHash", Private).SetValue(w, new Hashtable());
            InitAccelerators(w);
            return w;
        }

        static void InitAccelerators(WolfSenseMainWindow w)
        {
            typeof(WolfSenseMainWindow).GetMethod("InitAccelerators", Private).Invoke(w, null);
        }

        [Fact]
        public void AKeyPressFindsTheEntryOfAnEqualKeyWithTheSameModifiers()
        {
            WolfSenseMainWindow w = Window();
            Assert.Equal(WolfAccelerators.ServiceMenu, (WolfAccelerators)w.AcceleratorTable[new AcceleratorKey(Keys.Control | Keys.S)]);
            Assert.Equal(WolfAccelerators.HideSimulation, (WolfAccelerators)w.AcceleratorTable[new AcceleratorKey(Keys.Control | Keys.Shift | Keys.X)]);
            Assert.False(w.AcceleratorTable.ContainsKey(new AcceleratorKey(Keys.S)));
            Assert.False(w.TryAccelerator(Keys.Control | Keys.Alt | Keys.S));
            // Equal keys are the same key: filling the table twice collides on every entry.
            Exception e = Assert.Throws<TargetInvocationException>(() => InitAccelerators(w));
            Assert.IsType<ArgumentException>(e.InnerException);
        }

        [Fact]
        public void TheSnapShotKeyReplacesItsLastKeyAndCannotTakeAFixedOne()
        {
            WolfSenseMainWindow w = Window();
            w.RegisterSnapShotAccelerator(new AcceleratorKey(Keys.Space));
            Assert.Equal(WolfAccelerators.SnapShotLogKey, (WolfAccelerators)w.AcceleratorTable[new AcceleratorKey(Keys.Space)]);

            w.RegisterSnapShotAccelerator(new AcceleratorKey(Keys.Return));
            Assert.False(w.AcceleratorTable.ContainsKey(new AcceleratorKey(Keys.Space)));
            Assert.True(w.AcceleratorTable.ContainsKey(new AcceleratorKey(Keys.Return)));

            // Ctrl+S belongs to the service menu: the snap shot key is dropped, the menu keeps it.
            w.RegisterSnapShotAccelerator(new AcceleratorKey(Keys.Control | Keys.S));
            Assert.Equal(WolfAccelerators.ServiceMenu, (WolfAccelerators)w.AcceleratorTable[new AcceleratorKey(Keys.Control | Keys.S)]);
            Assert.False(w.AcceleratorTable.ContainsValue(WolfAccelerators.SnapShotLogKey));
        }
    }
}
