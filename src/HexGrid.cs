/*
 * Converts between hex coordinates and Unity world positions, and builds lists of hexes for
 * ranges, rings, spirals, arcs and lines. An axial position (q, r) becomes a cube position by
 * taking z = -q - r. A "cube direction" is different: it is a three-part step vector whose parts
 * count steps along axial (1, 0), (0, 1) and (1, -1), so its axial value is (x + z, y - z).
 * Rotations 0 to 5 index the six neighbour directions in rotationToAxialNeighborsMatrix, and the
 * angle, rotation and direction helpers all use that numbering. All members are static and share
 * the size and offset fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HexGrid {

    /// <summary>
    /// hexHeight and hexWidth are computed once from hexSize, in field order, when the type
    /// initialises. Assigning hexSize later leaves them unchanged.
    /// </summary>
    public static float hexSize = 1.8025f;
    public static float hexHeight = hexSize * 2f;
    public static float hexWidth = Mathf.Sqrt(3f) / 2f * hexHeight;
    /// <summary>
    /// Only WorldToAxial reads this flag. Its true branch is the inverse of AxialToWorldLocal.
    /// </summary>
    public static bool hexTurned = true;
    /// <summary>
    /// AxialToWorld adds this offset and WorldToAxial subtracts it first. OffsetToWorld does not
    /// use it.
    /// </summary>
    public static Vector3 hexWorldOffset = new Vector3(-1000f, 0f, 0f);

    /// <summary>
    /// The index is the rotation: 0 is (1, 0), and each next index is the neighbour one 60-degree
    /// step further. AxialNeighbors and CubeDirectionToRotation use the same order.
    /// </summary>
    protected static Vector2[] rotationToAxialNeighborsMatrix = new Vector2[] {   
        new Vector2(1f, 0f),
        new Vector2(1f, -1f),
        new Vector2(0f, -1f),
        new Vector2(-1f, 0f),
        new Vector2(-1f, 1f),
        new Vector2(0f, 1f)
    };

    /// <summary>
    /// Reads the vector as column and row, with odd rows shifted half a hex width along x. C# float
    /// % keeps the sign, so a negative odd row gives -1 and shifts the other way.
    /// </summary>
    public static Vector3 OffsetToWorld(Vector2 hexOffsetPos) {
        return new Vector3(
            hexOffsetPos.x * hexWidth + (hexOffsetPos.y%2f) * 0.5f * hexWidth,
            0,
            hexOffsetPos.y * hexHeight * 0.75f
        );
    }

    /// <summary>
    /// Places q along world x at three quarters of the hex height, and r along z. With hexSize
    /// 1.8025, hex (1, 0) lands at about (2.704, 0, 1.561).
    /// </summary>
    public static Vector3 AxialToWorldLocal(Vector2 hexPos) {
		return new Vector3(hexPos.x * hexHeight * 0.75f, 0, hexPos.y * hexWidth + hexPos.x * 0.5f * hexWidth);
	}

    public static Vector3 AxialToWorld(Vector2 hexPos) {
        return AxialToWorldLocal(hexPos) + hexWorldOffset;
    }

    public static Vector3 CubeToWorld(Vector3 pos) {
        return AxialToWorld(new Vector2(pos.x, pos.y));
    }

    public static Vector3 AxialToCube(Vector2 pos) {
        return new Vector3(pos.x, pos.y, -pos.x - pos.y);
    }

    public static Vector2 CubeToAxial(Vector3 pos) {
        return new Vector2(pos.x, pos.y);
    }
    
    /// <summary>
    /// Each part is a step along its own axis: x is axial (1, 0), y is (0, 1) and z is (1, -1). So
    /// (1, 0, 1) becomes (2, -1).
    /// </summary>
    public static Vector2 CubeDirectionToAxial(Vector3 pos) {
        return new Vector2(pos.x + pos.z, pos.y - pos.z);
    }
    
    /// <summary>
    /// Puts the axial value in x and y, then lets NormalizeCubeDirection move paired steps onto the
    /// third axis. For example, (-1, 1) becomes (0, 0, -1).
    /// </summary>
    public static Vector3 AxialToCubeDirection(Vector2 pos) {
        return NormalizeCubeDirection(new Vector3(pos.x, pos.y, 0));
    }
    
    /// <summary>
    /// Rotation 0 faces 90 degrees and each step adds 60. The sum is an int, so rotation 5 gives
    /// 390 % 360 = 30, and -2 gives -30, not 330.
    /// </summary>
    public static float RotationToAngle(int rotation) {
        return (90 + rotation * 60) % 360;
    }
    
    /// <summary>
    /// The result is not reduced into 0 to 5. An angle of 30 gives -1, which RotationToAxial and
    /// RotateCubeDirection both wrap to 5.
    /// </summary>
    public static int AngleToRotation(float angle) {
        return Mathf.RoundToInt(((angle % 360f) - 90f) / 60f);
    }
    
    /// <summary>
    /// The tests run in this order, so a mixed direction takes the first matching part: (1, 1, 0)
    /// gives 0, not 5.
    /// </summary>
    public static int CubeDirectionToRotation(Vector3 direction) {
        if(direction.x > 0) {
            return 0;
        } else if(direction.y > 0) {
            return 5;
        } else if(direction.z > 0) {
            return 1;
        } else if(direction.x < 0) {
            return 3;
        } else if(direction.y < 0) {
            return 2;
        } else if(direction.z < 0) {
            return 4;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Weights each component's sector index by the size of that component. A zero direction
    /// gives 0, as in CubeDirectionToRotation.
    /// </summary>
    public static float CubeDirectionToRotationAverage(Vector3 direction) {
        float res = 0f;

        if(direction.x > 0) {
            // Rotation 0 is also rotation 6. When y is positive as well, x counts as 6 so the
            // average falls between 5 and 6. For example, (1, 1, 0) gives 11 / 2 = 5.5, while (1,
            // 0, 1) gives 1 / 2 = 0.5.
            res += direction.x * ((direction.y > 0) ? 6f : 0f);
        }
        if(direction.y > 0) {
            res += direction.y * 5f;
        }
        if(direction.z > 0) {
            res += direction.z;
        }
        if(direction.x < 0) {
            res += -direction.x * 3f;
        }
        if(direction.y < 0) {
            res += -direction.y * 2f;
        }
        if(direction.z < 0) {
            res += -direction.z * 4f;
        }

        if(GetCubeDirectionMagnitude(direction) == 0) {
            return 0f;
        }
        return res / GetCubeDirectionMagnitude(direction);
    }
    
    public static Vector2 RotationToAxial(int rotation) {
        // C# % keeps the sign, so -1 stays -1 here and the next step turns it into 5.
        rotation = rotation % 6;
        if(rotation < 0) {
            rotation = rotation + 6;
        }
        return rotationToAxialNeighborsMatrix[rotation];
    }
    
    public static Vector3 RotateCubeDirection(Vector3 direction, int rotation) {
        rotation = rotation % 6;
        if(rotation < 0) {
            rotation = rotation + 6;
        }
        // Each case maps the three axis steps to those the given number of 60-degree turns further
        // on. With rotation 1, x (rotation 0) becomes z (rotation 1), and y (rotation 5) becomes
        // x.
        if(rotation == 0) {
            return direction;
        } else if(rotation == 1) {
            return new Vector3(direction.y, -direction.z, direction.x);
        } else if(rotation == 2) {
            return new Vector3(-direction.z, -direction.x, direction.y);
        } else if(rotation == 3) {
            return new Vector3(-direction.x, -direction.y, -direction.z);
        } else if(rotation == 4) {
            return new Vector3(-direction.y, direction.z, -direction.x);
        } else {
            return new Vector3(direction.z, direction.x, -direction.y);
        }
    }
    
    public static List<Vector2> RotateAxialHexes(List<Vector2> hexes, Vector2 origin, int rotation) {
        // Even rotation 0 returns a new list, so callers can change the result without touching
        // the input.
        if(rotation == 0) {
            return hexes.ToList();
        }
        List<Vector2> rotatedHexes = new List<Vector2>();
        
        foreach(Vector2 h in hexes) {
            // Rotates each hex about origin. Hex (2, 0) around (1, 0) by 1 gives relative (1, 0),
            // then direction (0, 0, 1), then axial (1, -1), and finally (2, -1).
            rotatedHexes.Add(CubeDirectionToAxial(RotateCubeDirection(AxialToCubeDirection(h - origin), rotation)) + origin);
        }
        
        return rotatedHexes;
    }
    
    public static float CubeDirectionToAngle(Vector3 direction) {
        float m = Mathf.Abs(direction.x) + Mathf.Abs(direction.y) + Mathf.Abs(direction.z);
        
        if(m == 0) {
            return 0;
        }
        
        // After dividing by the sum of the absolute parts, each axis adds its sector angle in
        // proportion: 90 for x, 30 for y, 150 for z, -90 for -x, -150 for -y and -30 for -z. For
        // example, (1, 0, 1) gives 45 + 75 = 120.
        direction = direction / m;
        
        return direction.x * 90 + direction.y * ((direction.y > 0) ? 30 : 150) + direction.z * ((direction.z > 0) ? 150 : 30);
    }
    
    /// <summary>
    /// The body matches CubeDirectionToAngle, so it returns the same angle for the same input.
    /// </summary>
    public static float AngleToCubeDirection(Vector3 direction) {
        float m = Mathf.Abs(direction.x) + Mathf.Abs(direction.y) + Mathf.Abs(direction.z);
        
        if(m == 0) {
            return 0;
        }
        
        direction = direction / m;
        
        return direction.x * 90 + direction.y * ((direction.y > 0) ? 30 : 150) + direction.z * ((direction.z > 0) ? 150 : 30);
    }
    
    public static Vector2[] AxialNeighbors(Vector2 pos) {
        return new Vector2[] {
            pos + new Vector2(1, 0),
            pos + new Vector2(1, -1),
            pos + new Vector2(0, -1),
            pos + new Vector2(-1, 0),
            pos + new Vector2(-1, 1),
            pos + new Vector2(0, 1)
        };
    }
    
    public static Vector2 WorldToAxial(Vector3 worldPos) {
        worldPos -= hexWorldOffset;
        if(hexTurned) {
            // Returns fractional coordinates. A local position (2.704, 0, 1.561) gives about (1,
            // 0), and WorldToAxialRounded snaps such results to a hex.
            return new Vector2(2f / 3f * worldPos.x / hexSize, (-1f / 3f * worldPos.x + 1f / 3f * Mathf.Sqrt(3) * worldPos.z) / hexSize);
        } else {
            return new Vector2((1f / 3f * Mathf.Sqrt(3) * worldPos.x - 1f / 3f * worldPos.z) / hexSize, 2f / 3f * worldPos.z / hexSize);
        }
    }
    
    public static Vector2 WorldToAxialRounded(Vector3 worldPos) {
        return RoundAxialPos(WorldToAxial(worldPos));
    }

    public static List<Vector2> AxialRange(Vector2 pos, int range) {
        List<Vector2> hexes = new List<Vector2>();
        for(int dx = -range; dx <= range; dx++) {
            // The dy bounds also keep |dx + dy| within range, so each hex within the distance is
            // listed once, centre included. Range 1 gives 7 hexes, range 2 gives 19, and a
            // negative range gives none.
            for(int dy = Mathf.Max(-range, -dx - range); dy <= Mathf.Min(range, -dx + range); dy++) {
                hexes.Add(pos + new Vector2(dx, dy));
            }
        }
        return hexes;
    }
    
    public static List<Vector2> AxialRing(Vector2 pos, int radius, int startRotation) {
        List<Vector2> hexes = new List<Vector2>();
        // Starts at the corner radius steps out in startRotation. Each side then walks radius
        // steps in the direction two rotations further, which runs along the ring to the next
        // corner. The result is 6 * radius hexes without the centre; radius 0 gives none.
        Vector2 cur = RotationToAxial(startRotation) * radius;
        
        for(int side = 0; side < 6; side++) {
            Vector2 dir = RotationToAxial(side + startRotation + 2);
            for(int i = 0; i < radius; i++) {
                hexes.Add(pos + cur);
                cur = cur + dir;
            }
        }
        return hexes;
    }
    
    public static List<Vector2> AxialRangeSpiral(Vector2 pos, int totalRadius, int startRotation) {
        List<Vector2> hexes = new List<Vector2>();
        hexes.Add(pos);
        // The bound is inclusive, so totalRadius 2 yields the centre plus rings 1 and 2, for 19
        // cells.
        for(int r = 1; r <= totalRadius; r++) {
            Vector2 cur = RotationToAxial(startRotation) * r;
            for(int side = 0; side < 6; side++) {
                Vector2 dir = RotationToAxial(side + startRotation + 2);
                for(int i = 0; i < r; i++) {
                    hexes.Add(pos + cur);
                    cur = cur + dir;
                }
            }
        }
        return hexes;
    }
    
    public static List<Vector2> AxialRangeArc(Vector2 pos, int totalRadius, int startRotation, float degreeArc) {
        List<Vector2> hexes = new List<Vector2>();
        
        // The width grows by one hex on each side whenever the running sum passes a whole number.
        // With 60 degrees the rate is 0.5: ring 1 adds only its centre hex, rings 2 and 3 add one
        // hex per side, and ring 4 adds two.
        float ringIncreasePerSteps = degreeArc / 60.0f / 2.0f;
        
        hexes.Add(pos);
        int ringChange = 0;
        float decimalSum = 0f;
        for(int r = 1; r <= totalRadius; r++) {
            Vector2 ringCentre = pos + RotationToAxial(startRotation) * r;
            
            hexes.Add(ringCentre);
            
            decimalSum += ringIncreasePerSteps;
            ringChange += Mathf.FloorToInt(decimalSum);
            decimalSum -= Mathf.FloorToInt(decimalSum);
            Vector2 cur = ringCentre;
            Vector2 cur2 = ringCentre;
            for(int i = 1; i <= ringChange; i++) {
                // The first r steps on each side follow the current ring edge (offset 2), and each
                // further r steps turn one rotation at a corner. startRotation - offset can be
                // negative; RotationToAxial wraps it.
                int offset = (i-1) / r + 2;
                cur2 = cur2 + RotationToAxial(startRotation + offset);
                cur = cur + RotationToAxial(startRotation - offset);
                
                hexes.Add(cur2);
                hexes.Add(cur);
            }
        }
        
        return hexes;
    }
    
    public static Vector3 RoundCubePos(Vector3 pos) {
        int x = Mathf.RoundToInt(pos.x);
        int y = Mathf.RoundToInt(pos.y);
        int z = Mathf.RoundToInt(pos.z);
        
        float xDif = Mathf.Abs(x - pos.x);
        float yDif = Mathf.Abs(y - pos.y);
        float zDif = Mathf.Abs(z - pos.z);
        
        // Rounding each part can break x + y + z = 0, so the part that moved most is rebuilt from
        // the other two. For example, (0.4, 0.35, -0.75) rounds to (0, 0, -1); x moved most and
        // becomes 1, giving (1, 0, -1).
        if(xDif > yDif && xDif > zDif) {
            x = -y - z;
        } else if(yDif > zDif) {
            y = -x - z;
        } else {
            z = -x - y;
        }
        
        return new Vector3(x, y, z);
    }
    
    public static Vector2 RoundAxialPos(Vector2 pos) {
        Vector3 cubePos = RoundCubePos(AxialToCube(pos));
        return new Vector2(cubePos.x, cubePos.y);
    }
    
    /// <summary>
    /// Each block cancels a pair of steps whose sum equals one step on the third axis, such as y
    /// plus z equalling x. This keeps (x + z, y - z) unchanged, so (2, -1, 0) becomes (1, 0, 1).
    /// </summary>
    public static Vector3 NormalizeCubeDirection(Vector3 dir) {
        float x = dir.x;
        float y = dir.y;
        float z = dir.z;
        if(y > 0 && z > 0) {
            float n = Mathf.Min(y, z);
            x = x + n;
            y = y - n;
            z = z - n;
        }
        if(y < 0 && z < 0) {
            float n = Mathf.Min(-y, -z);
            x = x - n;
            y = y + n;
            z = z + n;
        }
        
        if(y > 0 && x < 0) {
            float n = Mathf.Min(-x, y);
            x = x + n;
            y = y - n;
            z = z - n;
        }
        if(y < 0 && x > 0) {
            float n = Mathf.Min(x, -y);
            x = x - n;
            y = y + n;
            z = z + n;
        }
        
        if(x > 0 && z < 0) {
            float n = Mathf.Min(x, -z);
            x = x - n;
            y = y + n;
            z = z + n;
        }
        if(x < 0 && z > 0) {
            float n = Mathf.Min(-x, z);
            x = x + n;
            y = y - n;
            z = z - n;
        }

        return new Vector3(x, y, z);
    }
    
    public static int GetCubeDistance(Vector3 from, Vector3 to) {
        // Halves the summed differences, because each hex step changes two cube parts by one.
        return Mathf.RoundToInt((Mathf.Abs(from.x - to.x) + Mathf.Abs(from.y - to.y) + Mathf.Abs(from.z - to.z)) / 2f);
    }
    
    public static int GetCubeDirectionMagnitude(Vector3 direction) {
        // Not halved, because cube-direction parts are steps on separate axes. For example, (1, 0,
        // 1) gives 2, the distance to axial (2, -1).
        return Mathf.RoundToInt(Mathf.Abs(direction.x) + Mathf.Abs(direction.y) + Mathf.Abs(direction.z));
    }
    
    public static int GetAxialDistance(Vector2 from, Vector2 to) {
        // The third term is the cube z difference, since z = -q - r. From (0, 0) to (2, -1) this
        // gives (2 + 1 + 1) / 2 = 2.
        return Mathf.RoundToInt((Mathf.Abs(from.x - to.x) + Mathf.Abs(from.y - to.y) + Mathf.Abs((from.x + from.y) - (to.x + to.y))) / 2f);
    }
    
    public static List<Vector2> GetAxialLineSplit(Vector2 fromHex, Vector2 toHex) {
        int steps = GetAxialDistance(fromHex, toHex);
        List<Vector2> points = new List<Vector2>();
        // The loop samples steps+1 points, ends included. When from equals to, steps is 0 and
        // the line is that one hex.
        if(steps == 0) {
            points.Add(fromHex);
            return points;
        }
        for(float i = 0; i < steps+1; i++) {
            // Exact halfway points are settled by Mathf.RoundToInt, which rounds halves to even,
            // and by the tie order in RoundCubePos. For example, the midpoint (1, -0.5) between
            // (0, 0) and (2, -1) rounds to (1, 0).
            points.Add(RoundAxialPos(fromHex * (1f - i / steps) + toHex * i / steps));
        }
        return points;
    }
    
    public static List<Vector3> SplitCubeDirectionsToLine(Vector3 cubeDirection) {
        // Produces one unit step per hex of distance, each as a cube direction: (1, 0, 1) yields
        // (1, 0, 0) then (0, 0, 1). A zero direction gives a one-hex line, so the list is empty.
        List<Vector2> lineAxials = GetAxialLineSplit(Vector2.zero, CubeDirectionToAxial(cubeDirection));
        List<Vector3> splitCubeDirections = new List<Vector3>();

        for(int i = 1; i < lineAxials.Count; i++ ) {
            splitCubeDirections.Add(AxialToCubeDirection(lineAxials[i] - lineAxials[i-1]));
        }
        return splitCubeDirections;
    }
}
