// The course of a level as the editor's scene holds it: the gates (cones in odd levels, doors in even ones), the
// parking place with its triggers and stop markers, barrier arms, water, a jump, walls, the light and EasyTouch.
// The car starts at the origin facing +z; gates stand at z 20, 40, 60, the bay at z 80. Each level has one kind of gate:
// the last gate of either manager marks the path done.
using EngineHost;
using UnityEngine;

public static partial class Scenes
{
	const int CourseTriggerLayer = 2; // Ignore Raycast: the follow camera's Linecast passes through triggers

	static partial void BuildCourse(CarMode carMode)
	{
		int number = int.Parse(Engine.SceneName.Substring(5).Split('_')[0]);
		bool doors = number % 2 == 0;

		// Cone gates: each child a PathPointNew with its base (cubeDown) and arrow (cubeUV). An empty manager stays in
		// door levels, since Player records its gates in every replay frame.
		PathManagerNew cones = Build.Add<PathManagerNew>("PathManagerNew", null);
		cones.GreenUV_Material = CourseMat("GreenUV");
		cones.GreenDown_Material = CourseMat("GreenDown");
		cones.RedUV_Material = CourseMat("RedUV");
		cones.RedDown_Material = CourseMat("RedDown");
		PathManager doorGates = Build.Add<PathManager>("PathManager", null);
		doorGates.gameObject.AddComponent<PathDoorChange>().over01 = CourseMat("Over01");
		for (int i = 1; i <= 3; i++)
		{
			if (doors)
			{
				PathPoint door = CourseTrigger("Door" + i, doorGates.transform, 0, 0, 20 * i, new Vector3(6, 4, 1), CourseTriggerLayer).AddComponent<PathPoint>();
				string[] parts = { "Post1", "Post2", "Stripe1", "Stripe2", "Stripe3", "Stripe4" };
				door._materials = new Transform[parts.Length];
				for (int p = 0; p < parts.Length; p++)
					door._materials[p] = CourseMesh(parts[p], door.transform, CourseMat("Door"), p < 2 ? 3 * (2 * p - 1) : 0, p < 2 ? 2 : p - 1.5f, 0).transform;
			}
			else
			{
				PathPointNew cone = CourseTrigger("Cone" + i, cones.transform, 0, 0, 20 * i, new Vector3(6, 3, 1), CourseTriggerLayer).AddComponent<PathPointNew>();
				cone.cubeDown = CourseMesh("Base", cone.transform, null, 0, 0, 0).transform;
				cone.cubeUV = CourseMesh("Arrow", cone.transform, null, 0, 1.5f, 0).transform;
			}
		}

		// Stop markers: red until the path is done, then yellow.
		Parking parking = Build.Add<Parking>("Parking", null, 0, 0);
		parking.stop1_R = parking.stop2_R = CourseMat("Stop_R");
		parking.stop1_Y = parking.stop2_Y = CourseMat("Stop_Y");
		parking.stop1 = CourseMesh("Stop1", parking.transform, parking.stop1_R, -2.5f, 0, 83).transform;
		parking.stop2 = CourseMesh("Stop2", parking.transform, parking.stop2_R, 2.5f, 0, 83).transform;

		// The bay: its own collider on the ParkingPlace layer is what the car's parking pixels count; the centre and
		// border triggers (direct children, as their scripts ask) watch the car; "Lines" is the scrolling border.
		GameObject place = CourseTrigger("ParkingPlace", null, 0, 0, 80, new Vector3(3.2f, 2, 6), LayerMask.NameToLayer("ParkingPlace"));
		place.AddComponent<ParkingPlace>();
		CourseTrigger("Center", place.transform, 0, 0, 0, new Vector3(1, 2, 2), CourseTriggerLayer).AddComponent<ParkingCenterTrigger>();
		CourseTrigger("Border", place.transform, 0, 0, 0, new Vector3(3.6f, 2, 6.4f), CourseTriggerLayer).AddComponent<ParkingBorderTrigger>();
		CourseMesh("Lines", place.transform, CourseMat("ParkingBorder"), 0, 0.01f, 0).AddComponent<ParkingBorder>();

		// Barrier arms at the entrance: the car pushes them aside (layer Nocollision: no crash); replay frames record them.
		BalusterManager balusters = Build.Add<BalusterManager>("BalusterManager", null, 0, 0);
		balusters.m_Balusters = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject arm = CourseBox("Arm" + (i + 1), balusters.transform, 4 * i - 2, 1, 10, new Vector3(4, 0.2f, 0.2f), LayerMask.NameToLayer("Nocollision"));
			CourseMesh("Bar", arm.transform, CourseMat("Baluster"), 0, 0, 0);
			balusters.m_Balusters[i] = arm.transform;
		}

		// Water beside the course (layer Water ends the run), the jump ramp's triggers to the left (the digit in the
		// name gives the slow motion's length: 0 three seconds, 1 two, 2 eight), walls ahead (crash) and behind (also
		// on Retract, so the follow camera comes in front of it).
		CourseTrigger("Water", null, 30, -1, 40, new Vector3(20, 2, 60), LayerMask.NameToLayer("Water"));
		CourseTrigger("JumpTriggerIn1", null, -20, 0, 30, new Vector3(6, 3, 1), CourseTriggerLayer);
		CourseTrigger("JumpTriggerOut", null, -20, 0, 50, new Vector3(6, 3, 1), CourseTriggerLayer);
		CourseBox("Wall", null, 0, 1.5f, 100, new Vector3(40, 3, 1), 0).tag = "static";
		CourseBox("Fence", null, 0, 1.5f, -25, new Vector3(40, 3, 1), LayerMask.NameToLayer("Retract")).tag = "static";

		GameObject sun = Build.Node("Directional light", null, 0, 20, 0);
		sun.transform.eulerAngles = new Vector3(50, -30, 0);
		sun.AddComponent<Light>();
		Build.Add<EasyTouch>("EasyTouch", null);
	}

	static Material CourseMat(string name)
	{
		return new Material(Shader.Find("Diffuse")) { name = name };
	}

	static GameObject CourseBox(string name, Transform parent, float x, float y, float z, Vector3 size, int layer)
	{
		GameObject g = Build.Node(name, parent, x, y, z);
		g.layer = layer;
		g.AddComponent<BoxCollider>().size = size;
		return g;
	}

	static GameObject CourseTrigger(string name, Transform parent, float x, float y, float z, Vector3 size, int layer)
	{
		GameObject g = CourseBox(name, parent, x, y, z, size, layer);
		g.GetComponent<BoxCollider>().isTrigger = true;
		return g;
	}

	static GameObject CourseMesh(string name, Transform parent, Material material, float x, float y, float z)
	{
		GameObject g = Build.Node(name, parent, x, y, z);
		g.AddComponent<MeshRenderer>().sharedMaterial = material;
		return g;
	}
}
