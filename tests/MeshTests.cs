/*
 * Builds the ring and sector meshes and runs the simple movers, checking vertex counts, positions,
 * colours and when meshes are rebuilt or destroyed. Positions are compared with Near, which allows
 * a distance of 0.001.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MeshTests : GameTest
{
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void RingFadesAtBothEdgesAndIsRebuiltAfterItsMeshIsDestroyed()
    {
        // A material with no shader is enough to check that the component hands it to its
        // renderer.
        var material = new Material((Shader)null);
        var circle = new GameObject("Border").AddComponent<Circle>();
        circle.material = material;
        Engine.Frame();

        var mesh = circle.GetComponent<MeshFilter>().sharedMesh;
        var vertices = mesh.vertices;
        var colors = mesh.colors;
        // 198 vertices are 66 groups of inner, middle and outer points; 768 indices make 256
        // triangles.
        Assert.Equal(198, vertices.Length);
        Assert.Equal(198, mesh.uv.Length);
        Assert.Equal(64 * 12, mesh.triangles.Length);
        Assert.Same(material, circle.renderer.sharedMaterial);
        // At radius 100 the middle point lies at 100 with the inner and outer ones 1.5 either
        // side; group 16 of 64 steps is a quarter turn, at (−100, 0, 0).
        Near(new Vector3(0, 0, 98.5f), vertices[0]);
        Near(new Vector3(0, 0, 100f), vertices[1]);
        Near(new Vector3(0, 0, 101.5f), vertices[2]);
        Near(new Vector3(-100f, 0, 0), vertices[16 * 3 + 1]);
        // Group 33 starts at vertex 99; its inner and outer points have alpha 0 and its middle
        // point alpha 1, so the ring fades to both edges.
        Assert.Equal(new[] { 0f, 1f, 0f }, new[] { colors[99].a, colors[100].a, colors[101].a });

        circle.radius = 50;
        circle.CreateMeshObject();
        // Rebuilding for a new radius reuses the same Mesh object instead of making another.
        Assert.Same(mesh, circle.GetComponent<MeshFilter>().sharedMesh);
        Near(new Vector3(0, 0, 50f), mesh.vertices[1]);

        circle.enabled = false;
        Engine.Frame();
        // Disabling the ring destroys its mesh, and enabling it again builds a new one on the next
        // frame.
        Assert.True(mesh == null);
        circle.enabled = true;
        Engine.Frame();
        var rebuilt = circle.GetComponent<MeshFilter>().sharedMesh;
        Assert.True(rebuilt != null);
        Assert.Equal(198, rebuilt.vertices.Length);
    }

    [Fact]
    public void RingDisabledBeforeItsFirstFrameHasNothingToDestroy()
    {
        var errors = new List<string>();
        Application.LogCallback log = (c, s, t) => { if (t == LogType.Error || t == LogType.Exception) errors.Add(c); };
        Application.logMessageReceived += log;
        var circle = new GameObject("Border").AddComponent<Circle>();
        circle.enabled = false;
        Engine.Frame();
        Application.logMessageReceived -= log;

        Assert.Empty(errors);
        // A ring disabled before its first frame never creates a MeshFilter and logs nothing.
        Assert.Null(circle.GetComponent<MeshFilter>());
    }

    [Fact]
    public void SectorIsRebuiltOnlyWhenItsGeometryChanges()
    {
        var material = new Material((Shader)null);
        var sector = new GameObject("Arc").AddComponent<Sector>();
        sector.material = material;
        Engine.Frame();

        var mesh = sector.GetComponent<MeshFilter>().sharedMesh;
        var vertices = mesh.vertices;
        Assert.Equal(8, vertices.Length);
        // Vertex 0 is at radius 5 and 30 degrees and vertex 7 at radius 10 and 0 degrees, measured
        // from the y axis towards x.
        Near(new Vector3(2.5f, 4.330127f, 0), vertices[0]);
        Near(new Vector3(0, 10, 0), vertices[7]);
        Assert.Equal(new Vector2(1, 3), mesh.uv[7]);
        Assert.Same(material, sector.renderer.sharedMaterial);

        sector.color = Color.red;
        // The inner radius is already 5, as vertex 0 shows, so this is no change and the colour
        // set above is not applied yet.
        sector.innerRadius = 5;
        Engine.Frame();
        Assert.Equal(Color.white, mesh.colors[0]);

        sector.outerRadius = 20;
        Engine.Frame();
        Near(new Vector3(0, 20, 0), mesh.vertices[7]);
        // Changing the outer radius rebuilds the mesh, which picks up the red colour as well.
        Assert.Equal(Color.red, mesh.colors[7]);
    }

    [Fact]
    public void SectorAngleIsClampedToAFullTurn()
    {
        var sector = new GameObject("Arc").AddComponent<Sector>();
        sector.startAngle = 0;
        sector.angle = 500;
        Engine.Frame();

        var mesh = sector.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(360f, sector.angle);
        // 74 vertices are 37 inner and outer pairs, matching one pair every 10 degrees over a full
        // turn.
        Assert.Equal(74, mesh.vertices.Length);

        sector.angle = -400;
        Engine.Frame();
        Assert.Equal(-360f, sector.angle);
        // With −360 the second pair's inner point sits at radius 5 and 10 degrees.
        Near(new Vector3(5 * Mathf.Sin(10 * Mathf.Deg2Rad), 5 * Mathf.Cos(10 * Mathf.Deg2Rad), 0), mesh.vertices[2]);
    }

    [Fact]
    public void LinearMovesAlongTheForwardItWasGiven()
    {
        var go = new GameObject("Ball");
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        var linear = go.AddComponent<Linear>();
        Assert.Equal(Vector3.zero, linear.velocity);

        // The velocity is taken from the forward direction at the time of this call, so turning
        // the object afterwards does not change it.
        linear.UpdateVelocity(10);
        go.transform.rotation = Quaternion.identity;
        Engine.Frames(30);

        Near(new Vector3(10, 0, 0), linear.velocity);
        Near(new Vector3(10, 0, 0), go.transform.position);
    }

    [Fact]
    public void GravityPullsTheMoverDownOnlyWhileItIsEnabled()
    {
        var go = new GameObject("Ball");
        go.AddComponent<Gravity>();
        var linear = go.GetComponent<Linear>();
        Engine.Frames(15);
        // The expected numbers fit 30 frames per second: 9.8 for half a second gives −4.9.
        Near(new Vector3(0, -4.9f, 0), linear.velocity);

        linear.enabled = false;
        Engine.Frames(15);
        // With the Linear component disabled, the velocity must stay where it was.
        Near(new Vector3(0, -4.9f, 0), linear.velocity);
    }

    [Fact]
    public void HealthHasItsValuesAndARigidbody()
    {
        var health = new GameObject("Ship").AddComponent<Health>();

        Assert.Equal(10f, health.life);
        Assert.Equal(15, health.battleRes);
        Assert.NotNull(health.GetComponent<Rigidbody>());
    }
}
