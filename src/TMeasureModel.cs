namespace AlraTia
{
    /// <summary>
    /// TTolerance
    /// </summary>
    public class TToleranceModel
    {
        /// <summary>
        /// ID唯一编号
        /// </summary>
        public int? Id { get; set; }
        /// <summary>
        /// 车型号
        /// </summary>
        public string CarType { get; set; }
        /// <summary>
        /// 工件名称，例如车身图片的安装架，开掀天窗上料口前面名称备注
        /// </summary>
        public string MeasurePointName { get; set; }
        /// <summary>
        /// Name，特征名称
        /// </summary>
        public string DimensionName { get; set; }

        /// <summary>
        /// Tol-
        /// </summary>
        public double TolLower { get; set; }
        /// <summary>
        /// Tol+
        /// </summary>
        public double TolUpper { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
    }
    /// <summary>
    /// TMeasureResult
    /// </summary>
    public class TMeasureResultModel
    {
        /// <summary>
        /// ID唯一编号
        /// </summary>
        public int? Id { get; set; }
        /// <summary>
        /// 工件编号VIN
        /// </summary>
        public string CarID { get; set; }
        /// <summary>
        /// 总检测条目
        /// </summary>
        public int? SumMeasureItems { get; set; }
        /// <summary>
        /// 合格数量
        /// </summary>
        public int? GoodMeasureItems { get; set; }

        /// <summary>
        /// 维修数量
        /// </summary>
        public int? NoGoodMeasureItems { get; set; }
        /// <summary>
        /// 报废数量
        /// </summary>
        public int? RejectMeasureItems { get; set; }
        /// <summary>
        /// 检合率
        /// </summary>
        public string FPY { get; set; }
        /// <summary>
        /// 检测时间
        /// </summary>
        public string MeasureDate { get; set; }
        /// <summary>
        /// 检测结果：OK、NG
        /// </summary>
        public int? Result { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }

    /// <summary>
    /// TMeasureData
    /// </summary>
    public class TMeasureDataModel
    {
        /// <summary>
        /// ID唯一编号
        /// </summary>
        public int? Id { get; set; }
        /// <summary>
        /// 工件编号VIN
        /// </summary>
        public string CarID { get; set; }
        /// <summary>
        /// 测量点位名称
        /// </summary>
        public string MeasPointName { get; set; }
        /// <summary>
        /// 维度名称
        /// </summary>
        public string DimensionName { get; set; }
        /// <summary>
        /// 测量点位数据
        /// </summary>
        public string MeasureValue { get; set; }
        /// <summary>
        /// 检测结果：OK、NG
        /// </summary>
        public string MeasureItemResult { get; set; }
        /// <summary>
        /// 公称值
        /// </summary>
        public string NormalValue { get; set; }
        /// <summary>
        /// 测量时间
        /// </summary>
        public string MeasureDate { get; set; }
        /// <summary>
        /// 公差-下限
        /// </summary>
        public string LowerTolVal { get; set; }
        /// <summary>
        /// 公差-上限
        /// </summary>
        public string UpperTolVal { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
