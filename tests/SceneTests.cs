/*
 * Checks, by typing commands into a freshly started game, that the overview camera keeps within
 * its limits, that letter spots fill with coloured blocks, and that the spin, navmesh and
 * rig-nudge scripts move their objects by set amounts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 12 to 14: the overview camera, the level's dressing and the tools.
public class SceneTests : Play
{
    [Fact]
    public void OverviewCameraPansZoomsAndDragsWithinItsLimits()
    {
        Transform cam = Find<CameraController>().transform;
        // Holding d for 0.98 seconds is expected to carry the camera to x 13 and switch on the
        // second display.
        Do("hold d", "wait 0.98", "let d");
        Assert.True(Display.displays[1].active);
        Assert.Equal(13f, cam.position.x, 2);
        Do("hold up", "wait 1", "let up", "scroll 2");
        Assert.Equal(21.1f, cam.position.z, 2);
        Assert.Equal(8f, cam.position.y, 2);
        // Five seconds of a is long enough to overrun, so x resting at 0 shows the left limit
        // holding.
        Do("hold a", "wait 5", "let a");
        Assert.Equal(0f, cam.position.x, 2);
        Do("mouse 100 100", "rmb down", "mouse 200 150", "wait 0.02", "rmb up");
        Assert.Equal(2f, cam.position.x, 2);
        Assert.Equal(9f, cam.position.y, 2);
    }

    [Fact]
    public void LetterSpotsGetRandomColouredBlocksButNeverTheDoor()
    {
        var blocks = new List<string>();
        // Five rounds of four letter spots each give the 20 blocks counted below.
        for (int round = 0; round < 5; round++)
        {
            Do("key r", "wait 0.02");
            foreach (LetterBlockInstantiator spot in Object.FindObjectsOfType<LetterBlockInstantiator>())
            {
                Assert.Null(spot.GetComponent<MeshRenderer>());
                Assert.Null(spot.GetComponent<MeshFilter>());
                Transform block = spot.transform.GetChild(0);
                blocks.Add(block.name);
                // A part must carry the color_changing tag exactly when its material is not Wood
                // and it is not the Letter.
                Assert.All(Enumerable.Range(0, block.childCount).Select(block.GetChild), part =>
                    Assert.Equal(part.CompareTag("color_changing"), part.GetComponent<MeshRenderer>().sharedMaterial.name != "Wood" && part.name != "Letter"));
            }
        }
        Assert.Equal(20, blocks.Count);
        Assert.DoesNotContain("Door(Clone)", blocks);
    }

    [Fact]
    public void SpinTurnsItsObject()
    {
        Do("wait 1");
        Assert.Equal(45f, Find<Spin>().transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void NavmeshTestGoesToItsTargetOnSpace()
    {
        Transform agent = Named("Test agent").Single();
        Do("wait 1");
        Assert.Equal(25.5f, agent.position.z, 2);
        Do("key space", "wait 3");
        Assert.Equal(20.5f, agent.position.z, 2);
    }

    [Fact]
    public void AdjustPosNudgesTheRigWithItsKeysHalfAsFarWithLeftShift()
    {
        Transform rig = Named("VR rig").Single();
        // Together e and w move the rig 0.01 up and 0.01 along z from 8. With left shift held, q
        // takes back half a step, 0.005.
        Do("key e", "key w");
        Assert.Equal(8.01f, rig.position.z, 4);
        Assert.Equal(0.01f, rig.position.y, 4);
        Do("hold leftshift", "key q", "let leftshift");
        Assert.Equal(8.005f, rig.position.z, 4);
    }
}
