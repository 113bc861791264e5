using System.Linq;
using Oculus.Interaction;
using Oculus.Interaction.HandGrab;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The fire lesson (script 51): the common lesson part with a popup of two pages and one
        /// without, 민지 and 선생님 with the clips the script plays, the BatchObject markers, and the
        /// objects of its Interaction steps: the fires (Fire/Fire1, Fire2), the extinguisher with its
        /// safety pin and nozzle, the floor, the fire alarm button, two chained gas stove valves, the
        /// multitap with three plugs in their sockets and its switch, and a control valve.
        /// </summary>
        static void Build_51()
        {
            LessonScene lesson = Lesson(2, 0);
            Character(lesson, "MinJi", "민지", ("A_51_Surprise", 2, 30), ("A_51_Point", 2, 30));
            Character(lesson, "Teacher", "선생님", ("A_51_Surprise", 2, 30));
            Marker("OVRCameraRig", new Vector3(0, 0, -1));
            Marker("Canvas", new Vector3(0, 1.5f, 2));
            Marker("MinJi", new Vector3(-1, 0, 1.5f), 160);
            Marker("Teacher", new Vector3(1, 0, 1.5f), 200);

            GameObject floor = Obj("Floor", null, typeof(FloorCheck));
            floor.transform.position = new Vector3(0, -0.05f, 0);
            Box(floor, new Vector3(10, 0.1f, 10));

            // The extinguisher: grabbed (Select/UnSelect), then its trigger (the use interactable on the
            // nozzle) squeezed, which plays the nozzle's particles.
            GameObject ext = Obj("FireExtinguisher");
            ext.transform.position = new Vector3(0, 0.5f, 0.5f);
            ext.Add<Grabbable>().enabled = false;
            GameObject nozzle = Obj("Nozzle", ext);
            nozzle.transform.localPosition = new Vector3(0, 0, 0.3f);
            nozzle.Add<ParticleSystem>();
            nozzle.Add<HandGrabUseInteractable>().enabled = false;
            FireExtinguisher fe = ext.Add<FireExtinguisher>().With("secondInteractObj", nozzle.GetComponent<HandGrabUseInteractable>())
                .With("objEffect", Obj("Effect", ext).Inactive());
            fe.coll = Box(ext, Vector3.one * 0.3f);
            fe.bUseAngle = true;
            fe.nMaxCollObj = 2;
            GameObject pin = Obj("Safety_pin", ext);
            pin.transform.localPosition = new Vector3(0, 0.25f, 0);
            Box(pin, Vector3.one * 0.1f);
            pin.Add<Rigidbody>().isKinematic = true;

            // The fires burn straight ahead of the extinguisher, each put out by ten particle hits.
            GameObject fire = Obj("Fire");
            for (int i = 1; i <= 2; i++)
            {
                GameObject f = Obj("Fire" + i, fire);
                f.transform.position = new Vector3(1.5f * (i - 1), 0.5f, 3);
                Box(f, Vector3.one * 0.5f);
                f.Add<ParticleSystem>().Play();
                ParticleCollision pc = f.Add<ParticleCollision>();
                pc.nMaxCollCount = 10;
                pc.hideObject = f;
                pc.finishObject = fe;
            }

            // The fire alarm button, poked (Select).
            GameObject alarm = Obj("FireAlarm");
            alarm.Add<PokeInteractable>().enabled = false;
            alarm.Add<FirePlugButton>().With("objEffect", Obj("Effect", alarm).Inactive());

            // Two gas stove valves, turned (Select); the first arms the second.
            Gasstove_Valve next = null;
            for (int i = 2; i >= 1; i--)
            {
                GameObject v = Obj("GasValve" + i);
                v.transform.position = new Vector3(-2.9f + 0.4f * i, 0.8f, 0.7f);
                v.Add<Grabbable>().enabled = false;
                GameObject flame = Obj("GasFlame" + i);
                flame.transform.position = v.transform.position + new Vector3(0, 0.1f, 0.3f);
                flame.Add<ParticleSystem>().Play();
                Gasstove_Valve gv = v.Add<Gasstove_Valve>().With("valve", next).With("objGasFlames", flame).With("objEffect", Obj("Effect", v).Inactive());
                gv.coll = Box(v, Vector3.one * 0.1f);
                next = gv;
            }

            // The multitap: plugs (tagged colliders) sitting in the sockets' triggers, pulled out with
            // move; two unplugged arm the switch, poked with OnSwitch.
            GameObject tap = Obj("Multitap");
            tap.transform.position = new Vector3(2.5f, 0.3f, 1);
            GameObject sw = Obj("Switch", tap);
            sw.Add<PokeInteractable>();
            SwitchObject so = sw.Add<SwitchObject>();
            so.fDegreeOff = 30;
            so.objEffect = Obj("Effect", sw).Inactive();
            ElectroPlug[] plugs = Enumerable.Range(1, 3).Select(i =>
            {
                GameObject socket = Obj("Socket" + i, tap);
                socket.transform.localPosition = new Vector3(0.2f * i, 0, 0);
                Box(socket, Vector3.one * 0.12f, true);
                socket.Add<TriggerMultiPlug>().sTagName = "Plug";
                GameObject plug = Obj("Plug" + i);
                plug.tag = "Plug";
                plug.transform.position = socket.transform.position;
                Box(plug, Vector3.one * 0.1f);
                plug.Add<Rigidbody>().isKinematic = true;
                GameObject hand = Obj("HandGrab", plug);
                hand.Add<HandGrabInteractable>();
                hand.Add<InteractableGroupView>();
                ElectroPlug p = plug.Add<ElectroPlug>();
                p.objEffect = Obj("Effect", plug);
                return p;
            }).ToArray();
            Multitap multitap = tap.Add<Multitap>().With("objGrabbles", plugs).With("nMaxInteraction", 2).With("objSwitch", so);
            foreach (ElectroPlug p in plugs) p.parent = multitap;

            Obj("CtrlValve", null, typeof(CtrlValve)).GetComponent<CtrlValve>().fAngle = 90;
        }
    }
}
