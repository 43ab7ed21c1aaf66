/*
 * The saved record of the creature on the field: its chara, its form, what it was doing and where
 * it stood. SaveManager stores it under Key_CurrentAnimal.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveAnimalObj
{
    public Q_Manager.Chara animalChara;
    public FieldSceneManager.GrowthGeneEnum growthGene;
    public AnimalManager.AnimalState animaState;
    public Vector3 currenPos;
}
