/*
 * Lays out columnAmount evenly spaced columns across the backdrop's width, centred on x 0, and
 * keeps them for lookup by index, at random or in the middle. Init must run before any lookup,
 * because it measures the backdrop, fills the coordinate list and instantiates the columns. Init
 * also sets vSyncCount to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColumnsContainer : MonoBehaviour
{
    public GameObject columnPrefab;
    public int columnAmount = 5;
    public List<float> columnCoordinates = new List<float>();
    public GameObject backDrop;
    [HideInInspector]
    public Vector3 gameDimensions;
    
    [HideInInspector]
    public List<GameObject> columns = new List<GameObject>();
    private System.Random rnd = new System.Random();

    private void Awake()
    {        
    }    

    public void Init()
    {
        gameDimensions = backDrop.GetComponent<MeshCollider>().bounds.size;
        QualitySettings.vSyncCount = 0;
        GenerateColumnCoordinates();
        GenerateColumns();
    }

    private void GenerateColumnCoordinates()
    {
        for (int i = 0; i < columnAmount; i++)
        {
            columnCoordinates.Add(GetHorizontalPositionByColumnIndex(i));
        }
    }

    public float GetHorizontalPositionByColumnIndex(int i)
    {
        // Each coordinate is the centre of its slot: with 5 columns and a width of 10, index 0
        // gives (0 + 0.1) * 10 - 5 = -4 and index 4 gives 4.
        float addHalfColumnForCentering = 0.5f / columnAmount;
        return (((float)i / columnAmount + addHalfColumnForCentering) * gameDimensions.x) - (gameDimensions.x * 0.5f);
    }

    private void GenerateColumns() 
    {
        for (int i = 0; i < columnCoordinates.Count; i++)
        {
            GameObject column = Instantiate(columnPrefab);
            column.transform.position = new Vector2(columnCoordinates[i], gameDimensions.y * 0.5f);
            column.transform.parent = transform;
            columns.Add(column);
        }

        // We don't need to keep the 'base' instance now we have the one to rule all, er multiply them..
        Destroy(columnPrefab);
    }

    public GameObject GetColumnByIndex(int index)
    {
        return columns[index];
    }
    
    public GameObject GetRandomColumn()
    {
        return GetColumnByIndex(rnd.Next(columns.Count));
    }

    public GameObject GetMiddleColumn()
    {
        return columns[GetMiddleColumnIndex()];
    }

    public int GetMiddleColumnIndex()
    {
        // With 5 columns this yields 2, the centre; with an even count such as 4, it yields 2, the
        // right one of the two middle columns.
        return (int)Mathf.Floor(columns.Count * 0.5f);
    }

    void Update(){}
}
