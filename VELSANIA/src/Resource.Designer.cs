#pragma warning disable 1591

namespace VELSANIA
{
	public partial class Resource
	{
		public partial class Id
		{
			
			public const int aboutheader = 2131231197;
			
			public const int aboutImageCopy = 2131231193;
			
			public const int aboutLayout = 2131231194;
			
			public const int aboutQrcodeDescription = 2131231195;
			
			public const int aboutRecyclerView = 2131231196;
			
			public const int aboutvalue = 2131231198;
			
			public const int About_Img_Logo = 2131230721;
			
			public const int accessibility_action_clickable_span = 2131231199;
			
			public const int accessibility_custom_action_0 = 2131231200;
			
			public const int accessibility_custom_action_1 = 2131231201;
			
			public const int accessibility_custom_action_10 = 2131231202;
			
			public const int accessibility_custom_action_11 = 2131231203;
			
			public const int accessibility_custom_action_12 = 2131231204;
			
			public const int accessibility_custom_action_13 = 2131231205;
			
			public const int accessibility_custom_action_14 = 2131231206;
			
			public const int accessibility_custom_action_15 = 2131231207;
			
			public const int accessibility_custom_action_16 = 2131231208;
			
			public const int accessibility_custom_action_17 = 2131231209;
			
			public const int accessibility_custom_action_18 = 2131231210;
			
			public const int accessibility_custom_action_19 = 2131231211;
			
			public const int accessibility_custom_action_2 = 2131231212;
			
			public const int accessibility_custom_action_20 = 2131231213;
			
			public const int accessibility_custom_action_21 = 2131231214;
			
			public const int accessibility_custom_action_22 = 2131231215;
			
			public const int accessibility_custom_action_23 = 2131231216;
			
			public const int accessibility_custom_action_24 = 2131231217;
			
			public const int accessibility_custom_action_25 = 2131231218;
			
			public const int accessibility_custom_action_26 = 2131231219;
			
			public const int accessibility_custom_action_27 = 2131231220;
			
			public const int accessibility_custom_action_28 = 2131231221;
			
			public const int accessibility_custom_action_29 = 2131231222;
			
			public const int accessibility_custom_action_3 = 2131231223;
			
			public const int accessibility_custom_action_30 = 2131231224;
			
			public const int accessibility_custom_action_31 = 2131231225;
			
			public const int accessibility_custom_action_4 = 2131231226;
			
			public const int accessibility_custom_action_5 = 2131231227;
			
			public const int accessibility_custom_action_6 = 2131231228;
			
			public const int accessibility_custom_action_7 = 2131231229;
			
			public const int accessibility_custom_action_8 = 2131231230;
			
			public const int accessibility_custom_action_9 = 2131231231;
			
			public const int action0 = 2131231232;
			
			public const int actions = 2131231260;
			
			public const int action_bar = 2131231233;
			
			public const int action_bar_activity_content = 2131231234;
			
			public const int action_bar_back_image = 2131231235;
			
			public const int action_bar_button_group = 2131231236;
			
			public const int action_bar_container = 2131231237;
			
			public const int action_bar_control_group = 2131231238;
			
			public const int action_bar_icon = 2131231239;
			
			public const int action_bar_icon_group = 2131231240;
			
			public const int action_bar_indicator_image = 2131231241;
			
			public const int action_bar_right_indicator_image = 2131231242;
			
			public const int action_bar_root = 2131231243;
			
			public const int action_bar_spinner = 2131231244;
			
			public const int action_bar_subtitle = 2131231245;
			
			public const int action_bar_title = 2131231246;
			
			public const int action_bar_title_group = 2131231247;
			
			public const int action_bar_txt_edit = 2131231248;
			
			public const int action_bar_txt_title = 2131231249;
			
			public const int action_container = 2131231250;
			
			public const int action_context_bar = 2131231251;
			
			public const int action_divider = 2131231252;
			
			public const int action_image = 2131231253;
			
			public const int action_menu_divider = 2131231254;
			
			public const int action_menu_presenter = 2131231255;
			
			public const int action_mode_bar = 2131231256;
			
			public const int action_mode_bar_stub = 2131231257;
			
			public const int action_mode_close_button = 2131231258;
			
			public const int action_text = 2131231259;
			
			public const int activity_chooser_view_content = 2131231261;
			
			public const int add = 2131231262;
			
			public const int adjust_height = 2131231263;
			
			public const int adjust_width = 2131231264;
			
			public const int AlarmAckPin_lbl_message = 2131230722;
			
			public const int AlarmAckPin_lbl_pin = 2131230723;
			
			public const int AlarmAckPin_lyt = 2131230724;
			
			public const int AlarmAckPin_txt_pin = 2131230725;
			
			public const int AlarmDetail_Btn_Acknowledge = 2131230726;
			
			public const int AlarmDetail_first_row = 2131230747;
			
			public const int AlarmDetail_Img_Category = 2131230727;
			
			public const int AlarmDetail_Img_Category_Label = 2131230728;
			
			public const int AlarmDetail_Img_Type = 2131230729;
			
			public const int AlarmDetail_Img_Type_Label = 2131230730;
			
			public const int AlarmDetail_Pager = 2131230731;
			
			public const int AlarmDetail_ProgressBar = 2131230732;
			
			public const int AlarmDetail_ScrollView = 2131230733;
			
			public const int AlarmDetail_second_row = 2131230748;
			
			public const int AlarmDetail_Txt_Category = 2131230734;
			
			public const int AlarmDetail_Txt_CurrentAlarmCount = 2131230735;
			
			public const int AlarmDetail_Txt_Description = 2131230736;
			
			public const int AlarmDetail_Txt_Description_Label = 2131230737;
			
			public const int AlarmDetail_Txt_Location = 2131230738;
			
			public const int AlarmDetail_Txt_Location_Label = 2131230739;
			
			public const int AlarmDetail_Txt_Name = 2131230740;
			
			public const int AlarmDetail_Txt_Name_Label = 2131230741;
			
			public const int AlarmDetail_Txt_NextAlarm = 2131230742;
			
			public const int AlarmDetail_Txt_PrevAlarm = 2131230743;
			
			public const int AlarmDetail_Txt_Time = 2131230744;
			
			public const int AlarmDetail_Txt_Time_Label = 2131230745;
			
			public const int AlarmDetail_Txt_Type = 2131230746;
			
			public const int AlarmMultiAckListRow_Img_Check = 2131230749;
			
			public const int AlarmMultiAckListRow_Img_Type = 2131230750;
			
			public const int AlarmMultiAckListRow_Txt_Description = 2131230751;
			
			public const int AlarmMultiAckListRow_Txt_Hyphen = 2131230752;
			
			public const int AlarmMultiAckListRow_Txt_Location = 2131230753;
			
			public const int AlarmMultiAckListRow_Txt_Name = 2131230754;
			
			public const int AlarmMultiAck_Btn_Acknowledge = 2131230755;
			
			public const int AlarmMultiAck_List = 2131230756;
			
			public const int AlarmMultiAck_ProgressBar = 2131230757;
			
			public const int AlarmMultiAck_Txt_AlarmCount = 2131230758;
			
			public const int AlarmSummaryListRow_Img_Type = 2131230759;
			
			public const int AlarmSummaryListRow_Txt_Description = 2131230760;
			
			public const int AlarmSummaryListRow_Txt_Hyphen = 2131230761;
			
			public const int AlarmSummaryListRow_Txt_Location = 2131230762;
			
			public const int AlarmSummaryListRow_Txt_Name = 2131230763;
			
			public const int AlarmSummary_Lbl_LastUpdated = 2131230764;
			
			public const int AlarmSummary_List = 2131230765;
			
			public const int AlarmSummary_ProgressBar = 2131230766;
			
			public const int AlarmSummary_Txt_AlarmCount = 2131230767;
			
			public const int alertTitle = 2131231265;
			
			public const int all = 2131231266;
			
			public const int ALT = 2131230720;
			
			public const int always = 2131231267;
			
			public const int @async = 2131231268;
			
			public const int auto = 2131231269;
			
			public const int basedrawer_layout = 2131231271;
			
			public const int base_container_layout = 2131231270;
			
			public const int beginning = 2131231272;
			
			public const int blocking = 2131231273;
			
			public const int bottom = 2131231274;
			
			public const int browser_actions_header_text = 2131231275;
			
			public const int browser_actions_menu_items = 2131231278;
			
			public const int browser_actions_menu_item_icon = 2131231276;
			
			public const int browser_actions_menu_item_text = 2131231277;
			
			public const int browser_actions_menu_view = 2131231279;
			
			public const int btnDate = 2131231280;
			
			public const int btnDateFrom = 2131231281;
			
			public const int btnDateTo = 2131231282;
			
			public const int btnLess = 2131231283;
			
			public const int btnMore = 2131231284;
			
			public const int btnTime = 2131231285;
			
			public const int btnTimeFrom = 2131231286;
			
			public const int btnTimeTo = 2131231287;
			
			public const int btnTimeZone = 2131231288;
			
			public const int btnToggle = 2131231289;
			
			public const int buttonPanel = 2131231290;
			
			public const int cameraView = 2131231291;
			
			public const int cancel_action = 2131231292;
			
			public const int caption = 2131231293;
			
			public const int center = 2131231294;
			
			public const int center_horizontal = 2131231295;
			
			public const int center_vertical = 2131231296;
			
			public const int ChangeLogDetail_ListView = 2131230769;
			
			public const int ChangeLogDetail_Pager = 2131230770;
			
			public const int ChangeLogDetail_PagerBlocker = 2131230771;
			
			public const int ChangeLogDetail_ProgressBar = 2131230772;
			
			public const int ChangeLogDetail_Txt_CurrentObjCount = 2131230773;
			
			public const int ChangeLogDetail_Txt_LastUpdated = 2131230774;
			
			public const int ChangeLogDetail_Txt_NextObj = 2131230775;
			
			public const int ChangeLogDetail_Txt_PrevObj = 2131230776;
			
			public const int ChangeLogObjectRow_Lyt = 2131230777;
			
			public const int ChangeLogObjectRow_Txt_Content = 2131230778;
			
			public const int ChangeLogObjectRow_Txt_Title = 2131230779;
			
			public const int ChangeLogSummaryRemove_ListView = 2131230780;
			
			public const int ChangeLogSummaryRemove_ProgressBar = 2131230781;
			
			public const int ChangeLogSummary_ProgressBar = 2131230782;
			
			public const int checkbox = 2131231297;
			
			public const int @checked = 2131231298;
			
			public const int chk = 2131231299;
			
			public const int chronometer = 2131231300;
			
			public const int ClimateDetailCell_Img_Color = 2131230783;
			
			public const int ClimateDetailCell_Img_Content = 2131230784;
			
			public const int ClimateDetailCell_Txt_Content = 2131230785;
			
			public const int ClimateDetailRow_Btn_Edit = 2131230786;
			
			public const int ClimateDetailRow_EditCell = 2131230787;
			
			public const int ClimateDetailRow_Img_ValueType = 2131230788;
			
			public const int ClimateDetailRow_Name_Text = 2131230789;
			
			public const int ClimateDetailRow_Value_Cell = 2131230790;
			
			public const int ClimateDetail_Lbl_LastUpdated = 2131230791;
			
			public const int ClimateDetail_List = 2131230792;
			
			public const int ClimateDetail_Lyt_Header = 2131230793;
			
			public const int ClimateDetail_Name_Header = 2131230794;
			
			public const int ClimateDetail_Pager = 2131230795;
			
			public const int ClimateDetail_PlotLayout = 2131230796;
			
			public const int ClimateDetail_PlotProgressBar = 2131230797;
			
			public const int ClimateDetail_PlotTracker = 2131230798;
			
			public const int ClimateDetail_PlotView = 2131230799;
			
			public const int ClimateDetail_ProgressBar = 2131230800;
			
			public const int ClimateDetail_TitleIndicator = 2131230801;
			
			public const int ClimateDetail_Txt_PlotNoData = 2131230802;
			
			public const int ClimateDetail_Value_Header = 2131230803;
			
			public const int ClimateMainListRow_Txt_Name = 2131230804;
			
			public const int climatemainrightmenu_lbl_showadvanced = 2131231301;
			
			public const int ClimateMainRightMenu_Tgl_ShowAdvanced = 2131230805;
			
			public const int ClimateMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131230806;
			
			public const int ClimateMain_List = 2131230807;
			
			public const int ClimateMain_ProgressBar = 2131230808;
			
			public const int clip_horizontal = 2131231302;
			
			public const int clip_vertical = 2131231303;
			
			public const int collapseActionView = 2131231304;
			
			public const int content = 2131231305;
			
			public const int contentPanel = 2131231306;
			
			public const int CTRL = 2131230768;
			
			public const int custom = 2131231307;
			
			public const int customPanel = 2131231308;
			
			public const int dark = 2131231309;
			
			public const int Dashboard_AlarmDetail_Pager = 2131230809;
			
			public const int Dashboard_AlarmDetail_ProgressBar = 2131230810;
			
			public const int Dashboard_AlarmDetail_Txt_CurrentAlarmCount = 2131230811;
			
			public const int Dashboard_AlarmDetail_Txt_NextAlarm = 2131230812;
			
			public const int Dashboard_AlarmDetail_Txt_PrevAlarm = 2131230813;
			
			public const int dashboard_reg_detail_date = 2131231310;
			
			public const int dashboard_reg_detail_delete = 2131231311;
			
			public const int dashboard_reg_detail_keyvalue = 2131231312;
			
			public const int dashboard_reg_detail_keyvalue_container = 2131231313;
			
			public const int dashboard_reg_detail_value = 2131231314;
			
			public const int dashboard_reg_detail_value_container = 2131231315;
			
			public const int dashboard_reg_keyvalue = 2131231316;
			
			public const int dashboard_reg_listview_detail = 2131231317;
			
			public const int dashboard_reg_recyclerview_summary = 2131231318;
			
			public const int dashboard_reg_sum_next = 2131231319;
			
			public const int dashboard_reg_sum_value_container = 2131231320;
			
			public const int dashboard_reg_summary_keyvalue = 2131231321;
			
			public const int dashboard_reg_summary_value = 2131231322;
			
			public const int dashboard_reg_value = 2131231323;
			
			public const int dashboard_scrollview = 2131231324;
			
			public const int decor_content_parent = 2131231325;
			
			public const int default_activity_button = 2131231326;
			
			public const int description = 2131231327;
			
			public const int descriptionContainer = 2131231328;
			
			public const int Detail_ListView = 2131230814;
			
			public const int Detail_ProgressBar = 2131230815;
			
			public const int Detail_Txt_Description = 2131230816;
			
			public const int Detail_Txt_LastUpdated = 2131230817;
			
			public const int dialog_button = 2131231329;
			
			public const int dialog_permission_button1 = 2131231330;
			
			public const int dialog_permission_button2 = 2131231331;
			
			public const int dialog_permission_button_panel = 2131231332;
			
			public const int dialog_permission_content_panel = 2131231333;
			
			public const int dialog_permission_icon = 2131231334;
			
			public const int dialog_permission_title = 2131231335;
			
			public const int dialog_permission_title_template = 2131231336;
			
			public const int dialog_permission_txt_description = 2131231337;
			
			public const int disableHome = 2131231338;
			
			public const int edit_query = 2131231339;
			
			public const int end = 2131231340;
			
			public const int end_padder = 2131231341;
			
			public const int EnumInputDialog_Button1 = 2131230818;
			
			public const int EnumInputDialog_Button2 = 2131230819;
			
			public const int EnumInputDialog_ButtonPanel = 2131230820;
			
			public const int EnumInputDialog_ContentPanel = 2131230821;
			
			public const int EnumInputDialog_Icon = 2131230822;
			
			public const int EnumInputDialog_InputPanel_RecyclerView = 2131230823;
			
			public const int EnumInputDialog_ProgressBar = 2131230824;
			
			public const int EnumInputDialog_Title = 2131230825;
			
			public const int EnumInputDialog_TitleTemplate = 2131230826;
			
			public const int expanded_menu = 2131231343;
			
			public const int expand_activities_button = 2131231342;
			
			public const int fill = 2131231344;
			
			public const int fill_horizontal = 2131231345;
			
			public const int fill_vertical = 2131231346;
			
			public const int forever = 2131231347;
			
			public const int fragment_container_view_tag = 2131231348;
			
			public const int FUNCTION = 2131230827;
			
			public const int GListHeaderCell_Icon = 2131230828;
			
			public const int GListHeaderCell_Value = 2131230829;
			
			public const int GListRow_Lyt_Row = 2131230830;
			
			public const int GListTextCell_Label = 2131230831;
			
			public const int GListTextCell_Seperator = 2131230832;
			
			public const int GListTextCell_Value = 2131230833;
			
			public const int grid = 2131231349;
			
			public const int GridCell_Img1 = 2131230834;
			
			public const int GridCell_Img2 = 2131230835;
			
			public const int GridCell_Txt_Content = 2131230836;
			
			public const int GridCell_Txt_EntityName = 2131230837;
			
			public const int GridHeader_Entity = 2131230838;
			
			public const int GridHeader_HScroll = 2131230839;
			
			public const int GridHeader_KeyValues = 2131230840;
			
			public const int GridHeader_Sort = 2131230841;
			
			public const int GridHeader_Sort_Down = 2131230842;
			
			public const int GridHeader_Sort_Up = 2131230843;
			
			public const int GridHeader_Txt_Content = 2131230844;
			
			public const int GridRow_Entity = 2131230845;
			
			public const int GridRow_HScroll = 2131230846;
			
			public const int GridRow_KeyValues = 2131230847;
			
			public const int GridRow_Lyt_Row = 2131230848;
			
			public const int Grid_EntityLayout = 2131230849;
			
			public const int Grid_HScroll = 2131230850;
			
			public const int Grid_KeyValuesLayout = 2131230851;
			
			public const int Grid_List = 2131230852;
			
			public const int Grid_List1 = 2131230853;
			
			public const int Grid_List2 = 2131230854;
			
			public const int Grid_List3 = 2131230855;
			
			public const int Grid_List4 = 2131230856;
			
			public const int Grid_List_Icon1 = 2131230857;
			
			public const int Grid_List_Icon2 = 2131230858;
			
			public const int Grid_List_Label1 = 2131230859;
			
			public const int Grid_List_Label2 = 2131230860;
			
			public const int Grid_List_Label3 = 2131230861;
			
			public const int Grid_List_Label4 = 2131230862;
			
			public const int Grid_List_Seperator1 = 2131230863;
			
			public const int Grid_List_Seperator2 = 2131230864;
			
			public const int Grid_List_Seperator3 = 2131230865;
			
			public const int Grid_List_Seperator4 = 2131230866;
			
			public const int Grid_List_Title = 2131230867;
			
			public const int Grid_List_Value1 = 2131230868;
			
			public const int Grid_List_Value2 = 2131230869;
			
			public const int Grid_List_Value3 = 2131230870;
			
			public const int Grid_List_Value4 = 2131230871;
			
			public const int Grid_Table = 2131230872;
			
			public const int Grid_TableWidth = 2131230873;
			
			public const int Grid_Txt_Entity_Header = 2131230874;
			
			public const int group_divider = 2131231350;
			
			public const int HistoryInterval_Pager = 2131230875;
			
			public const int HistoryInterval_TabIndicator = 2131230876;
			
			public const int HistoryPage_PlotProgressBar = 2131230877;
			
			public const int HistoryPage_PlotTracker = 2131230878;
			
			public const int HistoryPage_PlotView = 2131230879;
			
			public const int HistoryPage_Txt_PlotNoData = 2131230880;
			
			public const int HistoryRightMenuListRow_Img_Legend = 2131230881;
			
			public const int HistoryRightMenuListRow_Txt_Legend = 2131230882;
			
			public const int history_interval_batch_entirebatch = 2131231351;
			
			public const int history_interval_batch_last2weeks = 2131231352;
			
			public const int history_interval_batch_lastweek = 2131231353;
			
			public const int history_interval_batch_selectedrange = 2131231354;
			
			public const int history_interval_batch_today = 2131231355;
			
			public const int history_interval_customdates_label = 2131231356;
			
			public const int history_interval_date_customdates = 2131231357;
			
			public const int history_interval_date_last2weeks = 2131231358;
			
			public const int history_interval_date_lastmonth = 2131231359;
			
			public const int history_interval_date_lastweek = 2131231360;
			
			public const int history_interval_date_selectedrange = 2131231361;
			
			public const int history_interval_date_today = 2131231362;
			
			public const int history_interval_daynumber_label = 2131231363;
			
			public const int history_interval_daysback_label = 2131231364;
			
			public const int history_interval_entirebatch_label = 2131231365;
			
			public const int history_interval_last2weeks_label = 2131231366;
			
			public const int history_interval_lastmonth_label = 2131231367;
			
			public const int history_interval_lastweek_label = 2131231368;
			
			public const int history_interval_lbl_range_label = 2131231369;
			
			public const int history_interval_section_custom_label = 2131231370;
			
			public const int history_interval_section_presets_label = 2131231371;
			
			public const int history_interval_section_selection_label = 2131231372;
			
			public const int history_interval_today_label = 2131231373;
			
			public const int history_interval_txt_batch_daynumber = 2131231374;
			
			public const int history_interval_txt_batch_daysback = 2131231375;
			
			public const int history_legend_color = 2131231376;
			
			public const int history_legend_text = 2131231377;
			
			public const int History_Menu_SelectInterval = 2131230883;
			
			public const int History_Menu_SelectKV = 2131230884;
			
			public const int History_Menu_ShowLegend = 2131230885;
			
			public const int History_Pager = 2131230886;
			
			public const int History_ProgressBar = 2131230887;
			
			public const int History_TitleIndicator = 2131230888;
			
			public const int home = 2131231378;
			
			public const int homeAsUp = 2131231379;
			
			public const int horizontal = 2131231380;
			
			public const int horizontalRule = 2131231381;
			
			public const int icon = 2131231382;
			
			public const int icon_frame = 2131231383;
			
			public const int icon_group = 2131231384;
			
			public const int icon_only = 2131231385;
			
			public const int ifRoom = 2131231386;
			
			public const int image = 2131231387;
			
			public const int imgLayout = 2131231388;
			
			public const int imgQrCode = 2131231389;
			
			public const int info = 2131231390;
			
			public const int infoContainer = 2131231391;
			
			public const int InputDialog_Date_Button1 = 2131230889;
			
			public const int InputDialog_Date_Button2 = 2131230890;
			
			public const int InputDialog_Date_ButtonPanel = 2131230891;
			
			public const int InputDialog_Date_ContentPanel = 2131230892;
			
			public const int InputDialog_Date_DatePickerCalendar = 2131230893;
			
			public const int InputDialog_Date_DatePickerSpinner = 2131230894;
			
			public const int InputDialog_Date_Icon = 2131230895;
			
			public const int InputDialog_Date_NextButton = 2131230896;
			
			public const int InputDialog_Date_PreviousButton = 2131230897;
			
			public const int InputDialog_Date_Title = 2131230898;
			
			public const int InputDialog_Date_TitleTemplate = 2131230899;
			
			public const int inputdialog_enum_row_caption = 2131231392;
			
			public const int inputdialog_enum_row_layout = 2131231393;
			
			public const int inputdialog_enum_row_subcaption = 2131231394;
			
			public const int inputdialog_enum_row_tick = 2131231395;
			
			public const int InputDialog_NumericV2_Button1 = 2131230900;
			
			public const int InputDialog_NumericV2_Button2 = 2131230901;
			
			public const int InputDialog_NumericV2_ButtonPanel = 2131230902;
			
			public const int InputDialog_NumericV2_ContentPanel = 2131230903;
			
			public const int InputDialog_NumericV2_EditText = 2131230904;
			
			public const int InputDialog_NumericV2_Error = 2131230905;
			
			public const int InputDialog_NumericV2_Icon = 2131230906;
			
			public const int InputDialog_NumericV2_PostUnit = 2131230907;
			
			public const int InputDialog_NumericV2_PreUnit = 2131230908;
			
			public const int InputDialog_NumericV2_Title = 2131230909;
			
			public const int InputDialog_NumericV2_TitleTemplate = 2131230910;
			
			public const int inputdialog_object_row_caption = 2131231396;
			
			public const int inputdialog_object_row_layout = 2131231397;
			
			public const int inputdialog_object_row_subcaption = 2131231398;
			
			public const int inputdialog_object_row_tick = 2131231399;
			
			public const int InputDialog_Time_Button1 = 2131230911;
			
			public const int InputDialog_Time_Button2 = 2131230912;
			
			public const int InputDialog_Time_ButtonPanel = 2131230913;
			
			public const int InputDialog_Time_ContentPanel = 2131230914;
			
			public const int InputDialog_Time_Icon = 2131230915;
			
			public const int InputDialog_Time_TimePicker = 2131230916;
			
			public const int InputDialog_Time_Title = 2131230917;
			
			public const int InputDialog_Time_TitleTemplate = 2131230918;
			
			public const int italic = 2131231400;
			
			public const int item_touch_helper_previous_elevation = 2131231401;
			
			public const int KeyInfoReorderListRow_Img = 2131230919;
			
			public const int KeyInfoReorderListRow_Txt_Name = 2131230920;
			
			public const int KeyInfoReorder_ListView = 2131230921;
			
			public const int KeyInfosReorder_Save = 2131230927;
			
			public const int KeyInfosSelect_Save = 2131230928;
			
			public const int keyinfos_select_overflow_menu_chk_select = 2131231408;
			
			public const int KeyInfo_Lbl_ConnectionError = 2131230922;
			
			public const int KeyInfo_Lv_List = 2131230923;
			
			public const int KeyInfo_Menu_Reorder = 2131230924;
			
			public const int KeyInfo_Menu_ShowHideAdvanced = 2131230925;
			
			public const int KeyInfo_ProgressBar = 2131230926;
			
			public const int key_info_list_overflow_menu_chk_select = 2131231402;
			
			public const int key_info_list_row_chk_select = 2131231403;
			
			public const int key_info_list_row_txt_description = 2131231404;
			
			public const int key_info_list_row_txt_name = 2131231405;
			
			public const int key_info_right_menu_chk_select = 2131231406;
			
			public const int key_info_right_menu_txt_show_advanced = 2131231407;
			
			public const int label = 2131231409;
			
			public const int LayerDetailCell_Img_Color = 2131230929;
			
			public const int LayerDetailCell_Img_Content = 2131230930;
			
			public const int LayerDetailCell_Txt_Content = 2131230931;
			
			public const int LayerDetailRow_Btn_Edit = 2131230932;
			
			public const int LayerDetailRow_EditCell = 2131230933;
			
			public const int LayerDetailRow_Img_ValueType = 2131230934;
			
			public const int LayerDetailRow_Name_Text = 2131230935;
			
			public const int LayerDetailRow_Value_Cell = 2131230936;
			
			public const int LayerDetail_Lbl_LastUpdated = 2131230937;
			
			public const int LayerDetail_List = 2131230938;
			
			public const int LayerDetail_Lyt_Header = 2131230939;
			
			public const int LayerDetail_Name_Header = 2131230940;
			
			public const int LayerDetail_Pager = 2131230941;
			
			public const int LayerDetail_PlotLayout = 2131230942;
			
			public const int LayerDetail_PlotProgressBar = 2131230943;
			
			public const int LayerDetail_PlotTracker = 2131230944;
			
			public const int LayerDetail_PlotView = 2131230945;
			
			public const int LayerDetail_ProgressBar = 2131230946;
			
			public const int LayerDetail_TitleIndicator = 2131230947;
			
			public const int LayerDetail_Txt_PlotNoData = 2131230948;
			
			public const int LayerDetail_Value_Header = 2131230949;
			
			public const int LayerMainListRow_Txt_Name = 2131230950;
			
			public const int Layermainrightmenu_lbl_showadvanced = 2131230955;
			
			public const int LayerMainRightMenu_Tgl_ShowAdvanced = 2131230951;
			
			public const int LayerMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131230952;
			
			public const int LayerMain_List = 2131230953;
			
			public const int LayerMain_ProgressBar = 2131230954;
			
			public const int layout1 = 2131231410;
			
			public const int left = 2131231411;
			
			public const int LeftMenu_ListView = 2131230956;
			
			public const int LeftMenu_ProgressBar = 2131230957;
			
			public const int leftSpacer = 2131231412;
			
			public const int left_drawer = 2131231413;
			
			public const int left_menu_counter_container = 2131231414;
			
			public const int left_menu_counter_text = 2131231415;
			
			public const int left_menu_icon = 2131231416;
			
			public const int left_menu_img_farm_icon = 2131231417;
			
			public const int left_menu_text = 2131231418;
			
			public const int left_menu_txt_connection_state = 2131231419;
			
			public const int left_menu_txt_farm_name = 2131231420;
			
			public const int light = 2131231421;
			
			public const int line1 = 2131231422;
			
			public const int line3 = 2131231423;
			
			public const int linearLayout1 = 2131231424;
			
			public const int linearLayout2 = 2131231425;
			
			public const int list = 2131231426;
			
			public const int listMode = 2131231427;
			
			public const int list_edit_row_boolean_desc = 2131231428;
			
			public const int list_edit_row_boolean_status = 2131231429;
			
			public const int list_edit_row_boolean_switch = 2131231430;
			
			public const int list_edit_row_boolean_title = 2131231431;
			
			public const int list_edit_row_default_imgright = 2131231433;
			
			public const int list_edit_row_default_Lyt = 2131231432;
			
			public const int list_edit_row_default_maintext = 2131231434;
			
			public const int list_edit_row_default_status = 2131231435;
			
			public const int list_edit_row_default_title = 2131231436;
			
			public const int list_edit_row_string_imgright = 2131231437;
			
			public const int list_edit_row_string_lyt = 2131231438;
			
			public const int list_edit_row_string_status = 2131231439;
			
			public const int list_edit_row_string_text = 2131231440;
			
			public const int list_edit_row_string_text_display = 2131231441;
			
			public const int list_edit_row_string_title = 2131231442;
			
			public const int List_Grid = 2131230958;
			
			public const int List_Header_Txt = 2131230959;
			
			public const int list_item = 2131231443;
			
			public const int List_KeyValues = 2131230960;
			
			public const int location_tree_progressbar = 2131231444;
			
			public const int location_tree_recycler = 2131231445;
			
			public const int location_tree_selection_row_Img_Expand = 2131231446;
			
			public const int location_tree_selection_row_img_expand = 2131231447;
			
			public const int location_tree_selection_row_img_location = 2131231448;
			
			public const int location_tree_selection_row_lyt = 2131231449;
			
			public const int location_tree_selection_row_txt_location = 2131231450;
			
			public const int LoginOption_Img_Product_Text = 2131230961;
			
			public const int login_bg_bottom_panel = 2131231451;
			
			public const int login_bg_panel = 2131231452;
			
			public const int login_bg_top_panel = 2131231453;
			
			public const int login_btn_login = 2131231454;
			
			public const int login_lbl_error = 2131231455;
			
			public const int login_lbl_eula1 = 2131231456;
			
			public const int login_lbl_eula2 = 2131231457;
			
			public const int login_lbl_eula3 = 2131231458;
			
			public const int login_lbl_password = 2131231459;
			
			public const int login_lbl_server = 2131231460;
			
			public const int login_lbl_username = 2131231461;
			
			public const int login_lbl_version = 2131231462;
			
			public const int login_lyt_form = 2131231463;
			
			public const int login_lyt_logo = 2131231464;
			
			public const int login_txt_password = 2131231465;
			
			public const int login_txt_server = 2131231466;
			
			public const int login_txt_username = 2131231467;
			
			public const int logoLayout = 2131231468;
			
			public const int Lyt_AlarmDetail_Header = 2131230962;
			
			public const int Lyt_ChangeLogDetail_Header = 2131230963;
			
			public const int Lyt_Dashboard_AlarmDetail_Header = 2131230964;
			
			public const int META = 2131230965;
			
			public const int ManualRegEdit_EditText_ItemValue = 2131230966;
			
			public const int ManualRegEdit_List = 2131230967;
			
			public const int ManualRegEdit_ProgressBar = 2131230968;
			
			public const int ManualRegEdit_TextView_ItemName = 2131230969;
			
			public const int ManualRegEdit_TextView_Title = 2131230970;
			
			public const int manualregmainrightmenu_lbl_showadvanced = 2131231469;
			
			public const int ManualRegMainRightMenu_Tgl_ShowAdvanced = 2131230971;
			
			public const int ManualRegMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131230972;
			
			public const int ManualRegMainRow_Name_Text = 2131230973;
			
			public const int ManualRegMainRow_Value_Text = 2131230974;
			
			public const int ManualRegMain_Header = 2131230975;
			
			public const int ManualRegMain_Header_Name = 2131230976;
			
			public const int ManualRegMain_Header_Row = 2131230977;
			
			public const int ManualRegMain_Header_Value = 2131230978;
			
			public const int ManualRegMain_List = 2131230979;
			
			public const int ManualRegMain_Read_Only_Row = 2131230980;
			
			public const int ManualReg_Lbl_LastUpdated = 2131230981;
			
			public const int ManualReg_Pager = 2131230982;
			
			public const int ManualReg_ProgressBar = 2131230983;
			
			public const int ManualReg_TitleIndicator = 2131230984;
			
			public const int ManureDryingDetailCell_Img_Color = 2131230985;
			
			public const int ManureDryingDetailCell_Img_Content = 2131230986;
			
			public const int ManureDryingDetailCell_Txt_Content = 2131230987;
			
			public const int ManureDryingDetailRow_Btn_Edit = 2131230988;
			
			public const int ManureDryingDetailRow_EditCell = 2131230989;
			
			public const int ManureDryingDetailRow_Img_ValueType = 2131230990;
			
			public const int ManureDryingDetailRow_Name_Text = 2131230991;
			
			public const int ManureDryingDetailRow_Value_Cell = 2131230992;
			
			public const int ManureDryingDetail_Lbl_LastUpdated = 2131230993;
			
			public const int ManureDryingDetail_List = 2131230994;
			
			public const int ManureDryingDetail_Lyt_Header = 2131230995;
			
			public const int ManureDryingDetail_Name_Header = 2131230996;
			
			public const int ManureDryingDetail_Pager = 2131230997;
			
			public const int ManureDryingDetail_PlotLayout = 2131230998;
			
			public const int ManureDryingDetail_PlotProgressBar = 2131230999;
			
			public const int ManureDryingDetail_PlotTracker = 2131231000;
			
			public const int ManureDryingDetail_PlotView = 2131231001;
			
			public const int ManureDryingDetail_ProgressBar = 2131231002;
			
			public const int ManureDryingDetail_TitleIndicator = 2131231003;
			
			public const int ManureDryingDetail_Txt_PlotNoData = 2131231004;
			
			public const int ManureDryingDetail_Value_Header = 2131231005;
			
			public const int ManureDryingMainListRow_Txt_Name = 2131231006;
			
			public const int manuredryingmainrightmenu_lbl_showadvanced = 2131231470;
			
			public const int ManureDryingMainRightMenu_Tgl_ShowAdvanced = 2131231007;
			
			public const int ManureDryingMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131231008;
			
			public const int ManureDryingMain_List = 2131231009;
			
			public const int ManureDryingMain_ProgressBar = 2131231010;
			
			public const int maxInfoContainer = 2131231471;
			
			public const int maxMinContainer = 2131231472;
			
			public const int media_actions = 2131231473;
			
			public const int media_controller_compat_view_tag = 2131231474;
			
			public const int Menu_Cancel = 2131231011;
			
			public const int Menu_Save = 2131231012;
			
			public const int message = 2131231475;
			
			public const int middle = 2131231476;
			
			public const int minInfoContainer = 2131231477;
			
			public const int more = 2131231478;
			
			public const int multieditdetail_btn_setforall = 2131231479;
			
			public const int multieditdetail_img_edit = 2131231480;
			
			public const int multieditdetail_img_setforall = 2131231481;
			
			public const int multieditdetail_listview = 2131231482;
			
			public const int multieditdetail_txt_setforall = 2131231483;
			
			public const int multiply = 2131231484;
			
			public const int never = 2131231485;
			
			public const int none = 2131231486;
			
			public const int normal = 2131231487;
			
			public const int notification_background = 2131231488;
			
			public const int notification_main_column = 2131231489;
			
			public const int notification_main_column_container = 2131231490;
			
			public const int ObjectInputDialog_Button1 = 2131231013;
			
			public const int ObjectInputDialog_Button2 = 2131231014;
			
			public const int ObjectInputDialog_ButtonPanel = 2131231015;
			
			public const int ObjectInputDialog_ContentPanel = 2131231016;
			
			public const int ObjectInputDialog_Icon = 2131231017;
			
			public const int ObjectInputDialog_InputPanel_Lyt = 2131231018;
			
			public const int ObjectInputDialog_InputPanel_RecyclerView = 2131231019;
			
			public const int ObjectInputDialog_ProgressBar = 2131231020;
			
			public const int ObjectInputDialog_Title = 2131231021;
			
			public const int ObjectInputDialog_TitleTemplate = 2131231022;
			
			public const int off = 2131231491;
			
			public const int offlineContainer = 2131231492;
			
			public const int on = 2131231493;
			
			public const int parentPanel = 2131231494;
			
			public const int password_input_btn_cancel = 2131231495;
			
			public const int password_input_btn_ok = 2131231496;
			
			public const int password_input_txt_password = 2131231497;
			
			public const int PigDetailCell_Img_Color = 2131231023;
			
			public const int PigDetailCell_Img_Content = 2131231024;
			
			public const int PigDetailCell_Txt_Content = 2131231025;
			
			public const int PigDetailRow_Btn_Edit = 2131231026;
			
			public const int PigDetailRow_EditCell = 2131231027;
			
			public const int PigDetailRow_Img_ValueType = 2131231028;
			
			public const int PigDetailRow_Name_Text = 2131231029;
			
			public const int PigDetailRow_Value_Cell = 2131231030;
			
			public const int PigDetail_Lbl_LastUpdated = 2131231031;
			
			public const int PigDetail_List = 2131231032;
			
			public const int PigDetail_Lyt_Header = 2131231033;
			
			public const int PigDetail_Name_Header = 2131231034;
			
			public const int PigDetail_Pager = 2131231035;
			
			public const int PigDetail_PlotLayout = 2131231036;
			
			public const int PigDetail_PlotProgressBar = 2131231037;
			
			public const int PigDetail_PlotTracker = 2131231038;
			
			public const int PigDetail_PlotView = 2131231039;
			
			public const int PigDetail_ProgressBar = 2131231040;
			
			public const int PigDetail_TitleIndicator = 2131231041;
			
			public const int PigDetail_Txt_PlotNoData = 2131231042;
			
			public const int PigDetail_Value_Header = 2131231043;
			
			public const int PigMainListRow_Txt_Name = 2131231044;
			
			public const int pigmainrightmenu_lbl_showadvanced = 2131231498;
			
			public const int PigMainRightMenu_Tgl_ShowAdvanced = 2131231045;
			
			public const int PigMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131231046;
			
			public const int PigMain_List = 2131231047;
			
			public const int PigMain_ProgressBar = 2131231048;
			
			public const int PluginVersionRow_Lyt = 2131231049;
			
			public const int PluginVersionRow_Txt_Content = 2131231050;
			
			public const int PluginVersionRow_Txt_Title = 2131231051;
			
			public const int PluginVersion_ListView = 2131231052;
			
			public const int PolicyLanguageRow_Txt_Title = 2131231053;
			
			public const int PolicyLanguage_ListView = 2131231054;
			
			public const int PolicyLanguage_WebView = 2131231055;
			
			public const int ProfileEditor_Lyt_Scroll = 2131231056;
			
			public const int ProfileEditor_Menu_Save = 2131231057;
			
			public const int ProfileSelector_Menu_Add = 2131231058;
			
			public const int profile_editor_chk_saveauthentication = 2131231499;
			
			public const int profile_editor_lbl_displayname = 2131231500;
			
			public const int profile_editor_lbl_option = 2131231501;
			
			public const int profile_editor_lbl_password = 2131231502;
			
			public const int profile_editor_lbl_profile = 2131231503;
			
			public const int profile_editor_lbl_server = 2131231504;
			
			public const int profile_editor_lbl_username = 2131231505;
			
			public const int profile_editor_lyt_credentials = 2131231506;
			
			public const int profile_editor_txt_displayname = 2131231507;
			
			public const int profile_editor_txt_password = 2131231508;
			
			public const int profile_editor_txt_server = 2131231509;
			
			public const int profile_editor_txt_username = 2131231510;
			
			public const int profile_qr_scan = 2131231511;
			
			public const int profile_selector_btn_delete = 2131231512;
			
			public const int profile_selector_btn_edit = 2131231513;
			
			public const int profile_selector_lbl_noprofiles = 2131231514;
			
			public const int profile_selector_line_1 = 2131231515;
			
			public const int profile_selector_line_2 = 2131231516;
			
			public const int profile_selector_list = 2131231517;
			
			public const int profile_selector_radio_selection = 2131231518;
			
			public const int ProgressBar = 2131231059;
			
			public const int progressbar = 2131231521;
			
			public const int progress_circular = 2131231519;
			
			public const int progress_horizontal = 2131231520;
			
			public const int PropertyDetailRow_Icon = 2131231060;
			
			public const int PropertyDetailRow_Icon_Required = 2131231061;
			
			public const int PropertyErrorRow_Txt = 2131231062;
			
			public const int PropertyRow_Lyt = 2131231063;
			
			public const int PropertyRow_Txt_Content = 2131231064;
			
			public const int PropertyRow_Txt_Title = 2131231065;
			
			public const int radio = 2131231522;
			
			public const int recycler_view = 2131231523;
			
			public const int RegistrationAddEdit_Add_Btn_DateTime = 2131231066;
			
			public const int RegistrationAddEdit_Add_Btn_Registration = 2131231067;
			
			public const int RegistrationAddEdit_Add_EdtLbl_DateTime = 2131231068;
			
			public const int RegistrationAddEdit_Add_EdtLbl_Registration = 2131231069;
			
			public const int RegistrationAddEdit_Add_EdtLbl_Value = 2131231070;
			
			public const int RegistrationAddEdit_Add_Lbl_DateTime = 2131231071;
			
			public const int RegistrationAddEdit_Add_Lbl_EdtDateTime = 2131231072;
			
			public const int RegistrationAddEdit_Add_Lbl_EdtRegistration = 2131231073;
			
			public const int RegistrationAddEdit_Add_Lbl_EdtValue = 2131231074;
			
			public const int RegistrationAddEdit_Add_Lbl_Registration = 2131231075;
			
			public const int RegistrationAddEdit_Add_Lbl_Value = 2131231076;
			
			public const int RegistrationAddEdit_Add_Txt_Value = 2131231077;
			
			public const int RegistrationAddEdit_Add_Txt_Warning = 2131231078;
			
			public const int RegistrationAddEdit_Subtitle = 2131231079;
			
			public const int RegistrationInfo_BottomInfoSection = 2131231080;
			
			public const int RegistrationInfo_BottomInfo_List = 2131231081;
			
			public const int RegistrationInfo_Key = 2131231082;
			
			public const int RegistrationInfo_TopInfoSection = 2131231083;
			
			public const int RegistrationInfo_TopInfo_List = 2131231084;
			
			public const int RegistrationInfo_Value = 2131231085;
			
			public const int Registration_Date = 2131231086;
			
			public const int Registration_List = 2131231087;
			
			public const int Registration_MainText = 2131231088;
			
			public const int Registration_Menu_AddNew = 2131231089;
			
			public const int Registration_Menu_Save = 2131231090;
			
			public const int Registration_Menu_ShowInfo = 2131231091;
			
			public const int Registration_ProgressBar = 2131231092;
			
			public const int Registration_Subtitle = 2131231093;
			
			public const int Registration_Txt_NoHistory = 2131231094;
			
			public const int Registration_Value = 2131231095;
			
			public const int ReorderKeyInfoListRow_Img = 2131231096;
			
			public const int ReorderKeyInfoListRow_Txt_Name = 2131231097;
			
			public const int Reset_Zoom_Button = 2131231098;
			
			public const int richedobjectactivity_progressbar = 2131231524;
			
			public const int richedobjectactivity_recyclerview = 2131231525;
			
			public const int RichedObjectDetailRow_Icon = 2131231103;
			
			public const int RichedObjectDetailRow_Icon_Required = 2131231104;
			
			public const int RichedObjErrorRow_Txt = 2131231099;
			
			public const int RichedObjRow_Lyt = 2131231100;
			
			public const int RichedObjRow_Txt_Content = 2131231101;
			
			public const int RichedObjRow_Txt_Title = 2131231102;
			
			public const int right = 2131231526;
			
			public const int RightMenuListRow_Img_Expand = 2131231105;
			
			public const int RightMenuListRow_Img_Location = 2131231106;
			
			public const int RightMenuListRow_Lyt = 2131231107;
			
			public const int RightMenuListRow_Txt_Location = 2131231108;
			
			public const int RightMenu_ListView = 2131231109;
			
			public const int RightMenu_MultipleList_Header = 2131231110;
			
			public const int rightSpacer = 2131231527;
			
			public const int right_drawer = 2131231528;
			
			public const int right_icon = 2131231529;
			
			public const int right_menu_options_icon = 2131231530;
			
			public const int right_menu_row_compoundview1 = 2131231531;
			
			public const int right_menu_row_compoundview_lyt = 2131231532;
			
			public const int right_menu_row_icon = 2131231533;
			
			public const int right_menu_row_left_icon = 2131231534;
			
			public const int right_menu_row_right_icon = 2131231535;
			
			public const int right_menu_row_text = 2131231536;
			
			public const int right_menu_text = 2131231537;
			
			public const int right_side = 2131231538;
			
			public const int Save_Input = 2131231114;
			
			public const int screen = 2131231539;
			
			public const int scrollIndicatorDown = 2131231540;
			
			public const int scrollIndicatorUp = 2131231541;
			
			public const int ScrollView = 2131231115;
			
			public const int scrollView = 2131231542;
			
			public const int search_available_header_text = 2131231543;
			
			public const int search_available_list_layout = 2131231544;
			
			public const int search_available_list_panel = 2131231545;
			
			public const int search_available_list_row_chk_select = 2131231546;
			
			public const int search_available_list_row_txt_name = 2131231547;
			
			public const int search_badge = 2131231548;
			
			public const int search_bar = 2131231549;
			
			public const int search_button = 2131231550;
			
			public const int search_close_btn = 2131231551;
			
			public const int search_edit_frame = 2131231552;
			
			public const int search_go_btn = 2131231553;
			
			public const int search_mag_icon = 2131231554;
			
			public const int search_plate = 2131231555;
			
			public const int search_selected_close_button = 2131231556;
			
			public const int search_selected_keyvalue_name = 2131231557;
			
			public const int search_src_text = 2131231558;
			
			public const int search_voice_btn = 2131231559;
			
			public const int seekbar = 2131231560;
			
			public const int seekbar_value = 2131231561;
			
			public const int select_dialog_listview = 2131231562;
			
			public const int separatorLine = 2131231563;
			
			public const int ServiceAccessRemote_Layout = 2131231116;
			
			public const int ServiceAccessRemote_lblLoadProgress = 2131231122;
			
			public const int ServiceAccessRemote_lbl_message = 2131231123;
			
			public const int ServiceAccessRemote_lbl_password = 2131231124;
			
			public const int ServiceAccessRemote_lyt = 2131231125;
			
			public const int ServiceAccessRemote_ProgressBar = 2131231118;
			
			public const int ServiceAccessRemote_ProgressBG = 2131231117;
			
			public const int ServiceAccessRemote_RemoteView = 2131231119;
			
			public const int ServiceAccessRemote_Txt_NoImage = 2131231120;
			
			public const int ServiceAccessRemote_txt_password = 2131231126;
			
			public const int ServiceAccessRemote_WebView = 2131231121;
			
			public const int ServiceAccessWebViewLayout = 2131231127;
			
			public const int ServiceAccessWeb_ProgressBar = 2131231128;
			
			public const int ServiceAccess_ControllerName = 2131231129;
			
			public const int ServiceAccess_List = 2131231130;
			
			public const int ServiceAccess_ProgressBar = 2131231131;
			
			public const int ServiceAccess_Txt_NoController = 2131231132;
			
			public const int SetInput_Compound_Lyt = 2131231133;
			
			public const int Setting_AlarmTone = 2131231134;
			
			public const int Setting_AutoLogout = 2131231135;
			
			public const int Setting_Bluetooth = 2131231136;
			
			public const int Setting_Language = 2131231137;
			
			public const int Setting_List = 2131231138;
			
			public const int Setting_PingRate = 2131231139;
			
			public const int Setting_RefreshRate = 2131231140;
			
			public const int Setting_ResponseTimeout = 2131231141;
			
			public const int setting_row_compoundview1 = 2131231564;
			
			public const int setting_row_text1 = 2131231565;
			
			public const int setting_row_text2 = 2131231566;
			
			public const int SGH_GridHeader = 2131231111;
			
			public const int SHIFT = 2131231112;
			
			public const int SYM = 2131231113;
			
			public const int shortcut = 2131231567;
			
			public const int showCustom = 2131231568;
			
			public const int showHome = 2131231569;
			
			public const int showTitle = 2131231570;
			
			public const int sliderContainer = 2131231571;
			
			public const int sliderValue = 2131231572;
			
			public const int SowMultiEditDetail_ListView = 2131231142;
			
			public const int SowMultiEditDetail_ProgressBar = 2131231143;
			
			public const int SowMultiEditDetail_Txt_Description = 2131231144;
			
			public const int spacer = 2131231573;
			
			public const int special_effects_controller_view_tag = 2131231574;
			
			public const int spinner = 2131231575;
			
			public const int splitter = 2131231577;
			
			public const int split_action_bar = 2131231576;
			
			public const int src_atop = 2131231578;
			
			public const int src_in = 2131231579;
			
			public const int src_over = 2131231580;
			
			public const int standard = 2131231581;
			
			public const int start = 2131231582;
			
			public const int status_bar_latest_event_content = 2131231583;
			
			public const int subcaption = 2131231584;
			
			public const int submenuarrow = 2131231585;
			
			public const int submit_area = 2131231586;
			
			public const int SurveyDetailRow_Btn_Edit = 2131231145;
			
			public const int SurveyDetailRow_EditCell = 2131231146;
			
			public const int SurveyDetailRow_Img_ValueType = 2131231147;
			
			public const int SurveyDetailRow_Name_Text = 2131231148;
			
			public const int SurveyDetailRow_Value_Cell = 2131231149;
			
			public const int SurveyDetail_Lbl_LastUpdated = 2131231150;
			
			public const int SurveyDetail_List = 2131231151;
			
			public const int SurveyDetail_Lyt_Header = 2131231152;
			
			public const int SurveyDetail_Menu_SelectKV = 2131231153;
			
			public const int SurveyDetail_Name_Header = 2131231154;
			
			public const int SurveyDetail_Pager = 2131231155;
			
			public const int SurveyDetail_PlotLayout = 2131231156;
			
			public const int SurveyDetail_PlotProgressBar = 2131231157;
			
			public const int SurveyDetail_PlotTracker = 2131231158;
			
			public const int SurveyDetail_PlotView = 2131231159;
			
			public const int SurveyDetail_ProgressBar = 2131231160;
			
			public const int SurveyDetail_TitleIndicator = 2131231161;
			
			public const int SurveyDetail_Txt_PlotNoData = 2131231162;
			
			public const int SurveyDetail_Value_Header = 2131231163;
			
			public const int SurveyGridCell_Img_Alarm = 2131231164;
			
			public const int SurveyGridCell_Img_Color = 2131231165;
			
			public const int SurveyGridCell_Img_Content = 2131231166;
			
			public const int SurveyGridCell_Img_Location = 2131231167;
			
			public const int SurveyGridCell_Txt_Content = 2131231168;
			
			public const int SurveyGridCell_Txt_LocationParent = 2131231169;
			
			public const int SurveyGridHeader_HScroll = 2131231170;
			
			public const int SurveyGridHeader_KeyValues = 2131231171;
			
			public const int SurveyGridHeader_Location = 2131231172;
			
			public const int SurveyGridHeader_Lyt = 2131231173;
			
			public const int SurveyGridHeader_Txt_Content = 2131231174;
			
			public const int SurveyGridRow_HScroll = 2131231175;
			
			public const int SurveyGridRow_KeyValues = 2131231176;
			
			public const int SurveyGridRow_Location = 2131231177;
			
			public const int SurveyGridRow_Lyt_Header = 2131231178;
			
			public const int SurveyGridRow_Lyt_Row = 2131231179;
			
			public const int SurveyGridRow_Txt_Header = 2131231180;
			
			public const int SurveyGrid_HScroll = 2131231181;
			
			public const int SurveyGrid_Table = 2131231182;
			
			public const int SurveyGrid_TableWidth = 2131231183;
			
			public const int SurveySummary_Menu_SelectKV = 2131231184;
			
			public const int survey_camera_list_row_txt_description = 2131231587;
			
			public const int survey_camera_list_row_txt_name = 2131231588;
			
			public const int survey_dashboard_active_alarm = 2131231589;
			
			public const int survey_dashboard_active_alarm_icon = 2131231590;
			
			public const int survey_dashboard_alarm_panel = 2131231591;
			
			public const int survey_dashboard_alarm_recyclerview = 2131231592;
			
			public const int survey_dashboard_alarm_recyclerview_panel = 2131231593;
			
			public const int survey_dashboard_batch = 2131231594;
			
			public const int survey_dashboard_batchtag_icon = 2131231595;
			
			public const int survey_dashboard_bird_icon = 2131231596;
			
			public const int survey_dashboard_calendar_day = 2131231597;
			
			public const int survey_dashboard_calendar_icon = 2131231598;
			
			public const int survey_dashboard_header_panel = 2131231599;
			
			public const int survey_dashboard_number_birds = 2131231600;
			
			public const int survey_dashboard_search_autotext = 2131231601;
			
			public const int survey_dashboard_search_available_panel = 2131231602;
			
			public const int survey_dashboard_search_panel = 2131231603;
			
			public const int survey_dashboard_search_scrollview = 2131231604;
			
			public const int survey_dashboard_search_selected_layout = 2131231605;
			
			public const int survey_dashboard_search_selected_panel = 2131231606;
			
			public const int survey_dashboard_widget_add = 2131231607;
			
			public const int survey_dashboard_widget_add_panel = 2131231608;
			
			public const int survey_dashboard_widget_card_panel = 2131231609;
			
			public const int survey_dashboard_widget_layout_left1 = 2131231610;
			
			public const int survey_dashboard_widget_layout_left2 = 2131231611;
			
			public const int survey_dashboard_widget_layout_left3 = 2131231612;
			
			public const int survey_dashboard_widget_layout_left4 = 2131231613;
			
			public const int survey_dashboard_widget_layout_right1 = 2131231614;
			
			public const int survey_dashboard_widget_layout_right2 = 2131231615;
			
			public const int survey_dashboard_widget_layout_right3 = 2131231616;
			
			public const int survey_dashboard_widget_layout_right4 = 2131231617;
			
			public const int survey_dashboard_widget_panel = 2131231618;
			
			public const int survey_detail_alarm_img_type = 2131231619;
			
			public const int survey_detail_alarm_txt_name = 2131231620;
			
			public const int survey_detail_card_layout = 2131231621;
			
			public const int Survey_Grid = 2131231185;
			
			public const int Survey_Grid_Txt_Location_Header = 2131231186;
			
			public const int Survey_Lbl_LastUpdated = 2131231187;
			
			public const int Survey_List_KeyValues = 2131231188;
			
			public const int Survey_ProgressBar = 2131231189;
			
			public const int Survey_SGH_GridHeader = 2131231190;
			
			public const int survey_sub_panel = 2131231622;
			
			public const int survey_widget_close_button = 2131231623;
			
			public const int survey_widget_close_layout = 2131231624;
			
			public const int survey_widget_down = 2131231625;
			
			public const int survey_widget_down_layout = 2131231626;
			
			public const int survey_widget_extra_group_close_layout = 2131231627;
			
			public const int survey_widget_extra_group_layout = 2131231628;
			
			public const int survey_widget_extra_keyvalue = 2131231629;
			
			public const int survey_widget_extra_value = 2131231630;
			
			public const int survey_widget_icon = 2131231631;
			
			public const int survey_widget_icon1 = 2131231632;
			
			public const int survey_widget_icon_layout = 2131231633;
			
			public const int survey_widget_layout = 2131231634;
			
			public const int survey_widget_up = 2131231635;
			
			public const int survey_widget_up_layout = 2131231636;
			
			public const int survey_widget_value = 2131231637;
			
			public const int survey_widget_value_layout = 2131231638;
			
			public const int switchWidget = 2131231639;
			
			public const int tabMode = 2131231640;
			
			public const int tag_accessibility_actions = 2131231641;
			
			public const int tag_accessibility_clickable_spans = 2131231642;
			
			public const int tag_accessibility_heading = 2131231643;
			
			public const int tag_accessibility_pane_title = 2131231644;
			
			public const int tag_screen_reader_focusable = 2131231645;
			
			public const int tag_transition_group = 2131231646;
			
			public const int tag_unhandled_key_event_manager = 2131231647;
			
			public const int tag_unhandled_key_listeners = 2131231648;
			
			public const int test = 2131231649;
			
			public const int test_lyt = 2131231650;
			
			public const int Text = 2131231191;
			
			public const int text = 2131231651;
			
			public const int text1 = 2131231652;
			
			public const int text2 = 2131231653;
			
			public const int textSpacerNoButtons = 2131231654;
			
			public const int textSpacerNoTitle = 2131231655;
			
			public const int textView1 = 2131231656;
			
			public const int textView2 = 2131231657;
			
			public const int textView3 = 2131231658;
			
			public const int textView4 = 2131231659;
			
			public const int textView5 = 2131231660;
			
			public const int textView6 = 2131231661;
			
			public const int textView7 = 2131231662;
			
			public const int textView8 = 2131231663;
			
			public const int time = 2131231664;
			
			public const int timeZoneContainer = 2131231665;
			
			public const int timeZoneDiffContainer = 2131231666;
			
			public const int title = 2131231667;
			
			public const int titleDividerNoCustom = 2131231668;
			
			public const int title_template = 2131231669;
			
			public const int toast_left_icon = 2131231670;
			
			public const int toast_text = 2131231671;
			
			public const int toolbar = 2131231672;
			
			public const int top = 2131231673;
			
			public const int topPanel = 2131231674;
			
			public const int triangle = 2131231675;
			
			public const int txtCurrentValue = 2131231676;
			
			public const int txtCurrentValueFrom = 2131231677;
			
			public const int txtCurrentValueTo = 2131231678;
			
			public const int txtDefaultValue = 2131231679;
			
			public const int txtDescription = 2131231680;
			
			public const int txtEnd = 2131231681;
			
			public const int txtEntryValue = 2131231682;
			
			public const int txtLabel = 2131231683;
			
			public const int txtLabelFrom = 2131231684;
			
			public const int txtLabelTo = 2131231685;
			
			public const int txtMax = 2131231686;
			
			public const int txtMaxInfo = 2131231687;
			
			public const int txtMaxInfoContainerMax = 2131231688;
			
			public const int txtMessage1 = 2131231689;
			
			public const int txtMessage2 = 2131231690;
			
			public const int txtMin = 2131231691;
			
			public const int txtMinInfo = 2131231692;
			
			public const int txtMinInfoContainerMin = 2131231693;
			
			public const int txtOffline = 2131231694;
			
			public const int txtPostUnit = 2131231695;
			
			public const int txtPreUnit = 2131231696;
			
			public const int txtStart = 2131231697;
			
			public const int txtTimeZone = 2131231698;
			
			public const int txtValue = 2131231699;
			
			public const int txtValueContainer = 2131231700;
			
			public const int txtWarning = 2131231701;
			
			public const int Txt_FarmName = 2131231192;
			
			public const int @unchecked = 2131231702;
			
			public const int underline = 2131231703;
			
			public const int uniform = 2131231704;
			
			public const int up = 2131231705;
			
			public const int useLogo = 2131231706;
			
			public const int vertical = 2131231707;
			
			public const int view_tree_lifecycle_owner = 2131231708;
			
			public const int view_tree_saved_state_registry_owner = 2131231709;
			
			public const int view_tree_view_model_store_owner = 2131231710;
			
			public const int visible_removing_fragment_view_tag = 2131231711;
			
			public const int wide = 2131231712;
			
			public const int withText = 2131231713;
			
			public const int wizard_btn_next = 2131231714;
			
			public const int wizard_btn_previous = 2131231715;
			
			public const int wizard_footer = 2131231716;
			
			public const int wizard_progress = 2131231717;
			
			public const int wrap_content = 2131231718;
		}
	}
}
#pragma warning restore 1591
