/*
 * Fits a door to a road of width road_range and to the parent's sideways offset. The range object
 * is scaled by road_range / 5, and each side piece grows by half the extra width and moves
 * outward. The parent's local x offset then lengthens the left side, shortens the right, shifts
 * both sides by half of it, and moves the range the opposite way.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    private const float side_width = 1.2f;  // 默认定义门两侧的宽度为1.2
    private const float border_width = 5.75f; // 默认定义门的宽度为5.75

    public GameObject left_side;
    public GameObject right_side;
    public GameObject range; // 记录门的宽度，方便其他插件使用该参数

    public void fit(float road_range){
        // 当这扇门出现时，对应缩放门的宽度范围，并且对应移动与节点对齐
        // 根据门的范围宽度，计算出缩放后门的宽度
        this.range.transform.localScale = new Vector3(road_range / 5, 1, 1);
        // 根据门的范围宽度，计算左右两侧门的宽度和位置
        this.left_side.transform.localScale = new Vector3((side_width + (road_range - 5) / 2) / side_width, 1, 1);
        // For example, road_range = 7 gives each side a scale x of (1.2 + 1) / 1.2, about 1.83,
        // and a left position of -1.89 - 0.5 = -2.39.
        this.left_side.transform.localPosition = new Vector3(-1.89f - (road_range - 5) / 4, 0.71f, 0);
        this.right_side.transform.localScale = new Vector3((side_width + (road_range - 5) / 2) / side_width, 1, 1);
        this.right_side.transform.localPosition = new Vector3(1.89f + (road_range - 5) / 4, 0.71f, 0);

        float offsetX = this.transform.parent.localPosition.x;
        // 同步缩放和偏移参数到两侧的门
        Vector3 temp = this.left_side.transform.localScale;
        // With offsetX = 0.6 and a scale of 1.83, the left side becomes (2.2 + 0.6) / 1.2, about
        // 2.33, and the right side becomes (2.2 - 0.6) / 1.2, about 1.33.
        temp.x = (temp.x * side_width + offsetX) / side_width;
        this.left_side.transform.localScale = temp;
        temp = this.left_side.transform.localPosition;
        temp.x -= offsetX / 2;
        this.left_side.transform.localPosition = temp;

         temp = this.right_side.transform.localScale;
        temp.x = (temp.x * side_width - offsetX) / side_width;
        this.right_side.transform.localScale = temp;
        temp = this.right_side.transform.localPosition;
        temp.x -= offsetX / 2;
        this.right_side.transform.localPosition = temp;

        // 碰撞面偏移
        this.range.transform.localPosition = new Vector3(-offsetX, 0, 0);
    }
    
}
