/*
 * Lesson 51 runs from a mid-lesson step through the fire actions: the extinguisher and safety pin,
 * the gas valves and control valve, the alarm with its success particle, then the plugs and
 * switch. Tab reaches each start point, and See (both from LessonTests through the static using)
 * runs semicolon-joined commands and checks screen parts or "@" objects. See returns the step
 * numbers logged as started, so "" means no step began.
 */
using Example;
using UnityEngine;
using Xunit;
using static Tests.LessonTests;

namespace Tests
{
    public class FireTests : SceneTest
    {
        /// <summary>
        /// E and P begin with ';' so they append after other commands: E + "Select" or E +
        /// "UnSelect" completes the extinguisher method, and P + "1" names Plug1. V ends with ';'
        /// so the next command can follow it directly.
        /// </summary>
        const string E = ";call FireExtinguisher FireExtinguisher.", V = " Gasstove_Valve.Select;", P = ";move Plug";

        [Fact]
        public void ExtinguisherAndSafetyPin()
        {
            Tab(12);
            See("", "@FireExtinguisher");
            Assert.Equal("29", See(E + "Select;wait 1.1", "@Nozzle"));
            See("call Nozzle ParticleSystem.Play;wait 0.1", "Fire1: particles");
            Assert.Equal("", See("wait 1.2", "!Fire1", "Fire2: particles"));
            Assert.Equal("30", See("move FireExtinguisher 1.5 0.5 0.5;wait 1.3;turn FireExtinguisher 0 0 40" + E + "UnSelect", "!Fire2", "!@Nozzle"));
            // The 40° turn made before UnSelect is gone: z is back to 0 to three decimals.
            Assert.Equal(0, Obj("FireExtinguisher").transform.eulerAngles.z, 3);
            See("move Safety_pin 0 0 0;move Plug1 1 0 0;wait 0.1", "@Plug1");
            Assert.Null(Obj("Safety_pin"));
        }

        [Fact]
        public void GasValvesAndCtrlValve()
        {
            Tab(18);
            // Turning valve 2 and then valve 1 leaves only GasFlame2 burning and starts no step.
            // Turning valve 2 again puts out every GasFlame and starts step 31.
            Assert.Equal("", See("call GasValve2" + V + "call GasValve1" + V + "wait 1.1", "GasFlame2: particles", "!GasFlame1"));
            Assert.Equal("31", See("call GasValve2" + V + "wait 1.1", "!GasFlame"));
            Transform t = Obj("CtrlValve").transform;
            See("call CtrlValve CtrlValve.RotateObject");
            Assert.Equal(90, t.eulerAngles.y, 3);
            See("call CtrlValve CtrlValve.RotateObject");
            Assert.Equal(Quaternion.identity, t.rotation);
        }

        [Fact]
        public void SetActiveAlarmAndSuccessParticle()
        {
            Tab(9);
            Assert.EndsWith("26 27", See("wait 31.5", "Fire1: particles", "@FireAlarm"));
            Obj("AnswerAudio").GetComponent<AnswerAudio>().successAudio = null;
            Assert.Equal("28", See("call FireAlarm FirePlugButton.Select;call FireAlarm FirePlugButton.Select;wait 1.1"));
            See(E.Substring(1) + "Select", "!playing success", "@FireExtinguisher/SuccessParticle");
            Assert.Equal("29", See("wait 1.1", "!@ParticleMgr/SuccessParticle"));
        }

        [Fact]
        public void MultitapPlugsAndSwitch()
        {
            Tab(21);
            See(P + "1 2.7 0.3 0.5;wait 0.1;call Plug1 ElectroPlug.OnSelected", "!@Switch/Effect", "@Plug3/HandGrab");
            See(P + "2 2.9 0.3 0.5;wait 0.1;call Plug1 ElectroPlug.OnUnSelected", "@Switch/Effect", "!@Plug3/HandGrab");
            See("call Plug3 ElectroPlug.OnSelected true;call Plug3 ElectroPlug.OnUnSelected;call Switch SwitchObject.OnSwitch;wait 1.1", "LoadingBG");
            Assert.False(Obj("Plug1").GetComponent<Rigidbody>().isKinematic);
            Assert.True(Obj("Plug3").GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(30, Obj("Switch").transform.localEulerAngles.x, 3);
        }
    }
}
