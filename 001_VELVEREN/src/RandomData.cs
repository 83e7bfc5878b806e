/*
 * Plain holder pairing an object type and id with a float list.
 */
using System.Collections.Generic;

public class RandomData {
    public ObjectType type;
    public int id;
    public List<float> randomList;

    public RandomData() {

    }
}
