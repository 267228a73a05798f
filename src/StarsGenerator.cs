/*
 * Randomly shows and jitters a set of placed star objects. At start each entry in Stars has an 80%
 * chance of staying visible, and a visible star is nudged up to 0.5 units in x and y; the rest are
 * hidden. Two helpers build nine jittered points in a 3×3 grid around this object. They then
 * instantiate a random star prefab at about 40% of those points.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarsGenerator : MonoBehaviour
{
    public GameObject[] Stars;

    void Start()
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            ShowStar(Stars[i]);
        }
    }

    List<Vector3> GeneratorLocations()
    {
        List<Vector3> locations = new List<Vector3>();

        float x = this.gameObject.transform.position.x;
        float y = this.gameObject.transform.position.y;
        float z = 0;

        // Grid spacing is a quarter of the renderer's width and height; e.g. a 4×2 sprite gives
        // spacing 1 by 0.5, so outer points sit 1 unit left or right and 0.5 up or down from the
        // centre before jitter.
        float interval_X = this.gameObject.renderer.bounds.size.x * 0.25f;
        float interval_Y = this.gameObject.renderer.bounds.size.y * 0.25f;

        //center 
        Vector3 v = new Vector3 (x, y, z);
        // The centre point gets no jitter; the eight others do.
        locations.Add(v);

        // Each outer point is jittered by up to 1 unit per axis, which can exceed the spacing on
        // small sprites.
        float offset = 1f;

        //up left
        Vector3 v1 = new Vector3 (x - interval_X + Random.Range(-offset, offset), y + interval_Y + Random.Range(-offset, offset), z);
        locations.Add(v1);

        //up middle
        Vector3 v2 = new Vector3 (x + Random.Range(-offset, offset), y + interval_Y + Random.Range(-offset, offset), z);
        locations.Add(v2);

        //up right
        Vector3 v3 = new Vector3 (x + interval_X + Random.Range(-offset, offset), y + interval_Y + Random.Range(-offset, offset), z);
        locations.Add(v3);

        //middle left
        Vector3 v4 = new Vector3 (x - interval_X + Random.Range(-offset, offset), y + Random.Range(-offset, offset), z);
        locations.Add(v4);

        //middle rigth
        Vector3 v5 = new Vector3 (x + interval_X + Random.Range(-offset, offset), y + Random.Range(-offset, offset), z);
        locations.Add(v5);

        //bottom left
        Vector3 v6 = new Vector3 (x - interval_X + Random.Range(-offset, offset), y - interval_Y + Random.Range(-offset, offset), z);
        locations.Add(v6);

        //bottom middle
        Vector3 v7 = new Vector3 (x + Random.Range(-offset, offset), y - interval_Y + Random.Range(-offset, offset), z);
        locations.Add(v7);

        //bottom right
        Vector3 v8 = new Vector3 (x + interval_X + Random.Range(-offset, offset), y - interval_Y + Random.Range(-offset, offset), z);
        locations.Add(v8);

        // Order is centre, top row, middle left and right, then bottom row.
        return locations;
    }

    void GenerateStarInLocations(List<Vector3> locations)
    {
        for (int i = 0; i < locations.Count; i++)
        {
            float r = Random.Range (0f, 1f);

            // A point gets a star only when r exceeds 0.6, about 40% of the time; the prefab pick
            // is uniform, because integer Random.Range excludes the upper bound.
            if (r > 0.6f)
            {
                if (Stars.Length > 0)
                {
                    int index = Random.Range(0, Stars.Length);

                    // Spawned stars get no parent, so the position set below is in world space.
                    GameObject star = (GameObject)Instantiate(Stars[index]);
                    star.transform.position = locations[i];
                }
                else
                {
                    Debug.LogWarning("At least needs one star prefab!");
                }
            }
        }
    }

    void ShowStar (GameObject star)
    {
        float r = Random.Range (0f, 1f);
        // About 80% of stars stay visible; the rest are deactivated.
        if (r > 0.2f)
        {
            star.SetActive(true);

            float offset = 0.5f;
            // Jitter is applied relative to the star's current position, so every Start moves it
            // again.
            Vector3 v = new Vector3(star.transform.position.x + Random.Range (-offset, offset), 
                                    star.transform.position.y + Random.Range (-offset, offset), 
                                    star.transform.position.z);
            star.transform.position = v;
        }
        else
        {
            star.SetActive(false);
        }
    }
}
