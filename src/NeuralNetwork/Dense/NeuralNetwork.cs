/*
 * Builds a layered set of sigmoid nodes from a shape array: the network makes one layer per entry,
 * and each layer makes that many ordinary nodes plus one trailing constant node. Each node keeps
 * lists of incoming and outgoing connections, and each connection carries a weight between a tail
 * node and a head node. Input nodes take their values through SetInitialValue. Other nodes compute
 * their value as the sigmoid of a weighted sum over their incoming connections. An output node's
 * delta is derived from its own value and a label.
 */
namespace NeuralNetwork.Dense
{
    using System.Collections.Generic;
    using UnityEngine;

    public class NeuralNetwork
    {
        private List<Layer> layers;

        public NeuralNetwork(int[] shape)
        {
            layers = new List<Layer>();
            // Each entry of shape becomes one layer, in order. For example, {3,4,2} gives layers
            // with 4, 5 and 3 nodes, because each layer adds a constant node.
            for (int i = 0; i < shape.Length; ++i)
            {
                Layer newLayer = new Layer(i, shape[i]);
                layers.Add(newLayer);
            }
        }

    }
    /// <summary>
    /// layer 层
    /// </summary>
    public class Layer
    {
        private int m_layerIndex;

        private List<Node> nodes;

        public Layer(int layerIndex, int size)
        {
            m_layerIndex = layerIndex;
            nodes = new List<Node>();
            // 变量节点
            for (int i = 0; i < size; ++i)
            {
                Node newNode = new Node(m_layerIndex, i);
                nodes.Add(newNode);
            }
            // 常量节点
            ConstNode constNode = new ConstNode(m_layerIndex, size);
            // The constant node takes index size, one past the last variable node. Indexes
            // 0..size-1 are therefore the variable nodes and index size is the constant.
            nodes.Add(constNode);
        }
    }
    /// <summary>
    /// 连接，即 边/弧
    /// </summary>
    public class Connection
    {
        private float m_weight;

        public Node prevNode;// 弧尾
        public Node nextNode;// 弧头

        public Connection() { }

        public float GetWeight()
        {
            return m_weight;
        }

        public void UpdateWeight()
        {

        }

    }
    /// <summary>
    /// 结点
    /// </summary>
    public class Node
    {
        protected int m_layerIndex;
        protected int m_nodeIndex;

        protected float m_value;// 结点值，输出层就是系统的输出值（ val=σ(x)=1/(1+e-x)，e是自然常数 ）
        protected float m_delta;// 输出层误差值，准备用来更新权值（ δi=(Y-σ(xi))*(σ(xi))*(1-σ(xi)) ）

        protected List<Connection> prevConnections;// 前一个结点集，用于计算当前 结点值
        protected List<Connection> nextConnections;// 后一个结点集，用于计算 误差值

        public Node(int layerIndex, int nodeIndex)
        {
            m_layerIndex = layerIndex;
            m_nodeIndex = nodeIndex;
            prevConnections = new List<Connection>();
            nextConnections = new List<Connection>();
        }

        // 计算误差值，用来更新权值
        public void CalculateDelta_OutputLayer(float label)
        {
            // This is the sigmoid derivative times the error. With value 0.8 and label 1 the
            // result is 0.2*0.8*0.2 = 0.032. It uses the stored m_value, so CalculateValue must
            // run first.
            m_delta = (label - m_value) * m_value * (1 - m_value);
        }

        public void CalculateDelta_HiddenLayer()
        {

        }
        /// <summary>
        /// 给结点赋初始值，用于输入层，第一个结点赋1,其他赋值为输入样本对应位置值
        /// </summary>
        /// <param name="value"></param>
        public void SetInitialValue(float value)
        {
            m_value = value;
        }

        /// <summary>
        /// 算法是：某个节点的值=所有前一个节点与当前节点连线的权重*对应节点的值 的求和
        /// </summary>
        public void CalculateValue()
        {
            float sum = 0;
            foreach (var connection in prevConnections)
            {
                // prevNode.m_value is readable here because protected members are reachable
                // through other Node instances from inside Node.
                sum += connection.GetWeight() * connection.prevNode.m_value;
            }
            // With no incoming connections the sum is 0 and the value becomes 0.5.
            m_value = Sigmoid(sum);
        }

        private float Sigmoid(float x)
        {
            // Sigmoid(0) is 0.5. A large negative x makes Exp overflow to infinity, which gives 0
            // rather than an exception.
            return 1 / (1 + Mathf.Exp(-x));
        }
    }
    /// <summary>
    /// 常数节点
    /// </summary>
    public class ConstNode : Node
    {
        /// <summary>
        /// Adds no behaviour of its own, so its value stays at the float default of 0 until
        /// SetInitialValue is called.
        /// </summary>
        public ConstNode(int layerIndex, int nodeIndex) : base(layerIndex, nodeIndex)
        {

        }
    }
}
