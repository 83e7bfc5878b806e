using System.Collections.Generic;
using UnityEngine;

public class RandomData {
    public ObjectType type;
    public int id;
    public List<float> randomList;

    public RandomData() {

    }
}
