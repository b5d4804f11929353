#pragma warning disable 1591

namespace VELSANIA.UI
{
	// The application's resource ids that this part uses, as a library designer holds them.
	public partial class Resource
	{
		public partial class Color
		{
			/// <summary>
			/// A colour id is a resource id, not a colour value; it has to be resolved through the
			/// app's resources before it can be drawn.
			/// </summary>
			public static int rich_object_edit_row_required_done_background = 2131034114;
			public static int rich_object_edit_row_required_notdone_background = 2131034115;
			public static int textview_app_color_normal = 2131034116;
			public static int textview_black_normal = 2131034117;
			public static int toast_error = 2131034118;
			public static int toast_info = 2131034119;
			public static int toast_success = 2131034120;
			public static int toast_warning = 2131034121;
			public static int transparent = 2131034122;
		}

		public partial class Drawable
		{
			/// <summary>
			/// Drawable ids go where a drawable resource is expected, such as a row's
			/// LeftIconResId, which RightMenuSection passes to SetImageResource.
			/// </summary>
			public static int app_list_selector = 2131099648;
			public static int app_list_selector_failed = 2131099649;
			public static int app_list_selector_offline = 2131099651;
			public static int btn_check_off = 2131099653;
			public static int btn_check_on = 2131099654;
			public static int btn_check_previous = 2131099655;
			public static int ic_check = 2131099656;
			public static int ic_error = 2131099657;
			public static int ic_location_house = 2131099673;
			public static int ic_location_pen = 2131099674;
			public static int ic_menu_add = 2131099658;
			public static int ic_menu_reset = 2131099661;
			public static int ic_menu_save = 2131099662;
			public static int ico_toast_error = 2131099668;
			public static int ico_toast_info = 2131099669;
			public static int ico_toast_success = 2131099670;
			public static int ico_toast_warning = 2131099671;
		}

		public partial class Id
		{
			/// <summary>
			/// FindViewById returns the view in an inflated layout whose id equals one of these
			/// values, and returns null when none matches.
			/// </summary>
			public static int EnumInputDialog_Button1 = 2131230818;
			public static int EnumInputDialog_Button2 = 2131230819;
			public static int EnumInputDialog_Icon = 2131230822;
			public static int EnumInputDialog_InputPanel_RecyclerView = 2131230823;
			public static int EnumInputDialog_ProgressBar = 2131230824;
			public static int EnumInputDialog_Title = 2131230825;
			public static int GridHeader_Txt_Content = 2131230844;
			public static int InputDialog_Date_Button1 = 2131230889;
			public static int InputDialog_Date_Button2 = 2131230890;
			public static int InputDialog_Date_ContentPanel = 2131230892;
			public static int InputDialog_Date_DatePickerCalendar = 2131230893;
			public static int InputDialog_Date_DatePickerSpinner = 2131230894;
			public static int InputDialog_Date_Icon = 2131230895;
			public static int InputDialog_Date_NextButton = 2131230896;
			public static int InputDialog_Date_PreviousButton = 2131230897;
			public static int InputDialog_Date_Title = 2131230898;
			public static int InputDialog_NumericV2_Button1 = 2131230900;
			public static int InputDialog_NumericV2_Button2 = 2131230901;
			public static int InputDialog_NumericV2_EditText = 2131230904;
			public static int InputDialog_NumericV2_Error = 2131230905;
			public static int InputDialog_NumericV2_Icon = 2131230906;
			public static int InputDialog_NumericV2_PostUnit = 2131230907;
			public static int InputDialog_NumericV2_PreUnit = 2131230908;
			public static int InputDialog_NumericV2_Title = 2131230909;
			public static int InputDialog_Time_ContentPanel = 2131230914;
			public static int InputDialog_Time_TimePicker = 2131230916;
			public static int LeftMenu_ListView = 2131230956;
			public static int List_Header_Txt = 2131230959;
			public static int ObjectInputDialog_Button1 = 2131231013;
			public static int ObjectInputDialog_Button2 = 2131231014;
			public static int ObjectInputDialog_Icon = 2131231017;
			public static int ObjectInputDialog_InputPanel_RecyclerView = 2131231019;
			public static int ObjectInputDialog_ProgressBar = 2131231020;
			public static int ObjectInputDialog_Title = 2131231021;
			public static int ProfileEditor_Menu_Save = 2131231057;
			public static int ProfileSelector_Menu_Add = 2131231058;
			public static int RichedObjErrorRow_Txt = 2131231099;
			/// <summary>
			/// Read by RightMenuToggleItem2.GetItemView from the locations row layout.
			/// </summary>
			public static int RightMenuListRow_Img_Location = 2131231106;
			public static int RightMenuListRow_Txt_Location = 2131231108;
			/// <summary>
			/// The right menu's ListView and its header text, found in the right_menu and
			/// right_menu_header_row layouts.
			/// </summary>
			public static int RightMenu_ListView = 2131231109;
			public static int RightMenu_MultipleList_Header = 2131231110;
			/// <summary>
			/// SettingFragment's Bind looks up the five setting rows by these ids in setting_view.
			/// </summary>
			public static int Setting_AutoLogout = 2131231135;
			public static int Setting_Language = 2131231137;
			/// <summary>
			/// Assigned as the Id of the ListView made in code for the choices dialog, rather than
			/// looked up in a layout.
			/// </summary>
			public static int Setting_List = 2131231138;
			public static int Setting_PingRate = 2131231139;
			public static int Setting_RefreshRate = 2131231140;
			public static int Setting_ResponseTimeout = 2131231141;
			public static int Txt_FarmName = 2131231192;
			public static int aboutheader = 2131231197;
			public static int aboutvalue = 2131231198;
			public static int action_bar_indicator_image = 2131231241;
			public static int action_bar_right_indicator_image = 2131231242;
			public static int action_bar_title_group = 2131231247;
			public static int action_bar_txt_title = 2131231249;
			public static int base_container_layout = 2131231270;
			public static int basedrawer_layout = 2131231271;
			public static int cameraView = 2131231291;
			public static int chk = 2131231299;
			public static int description = 2131231327;
			public static int dialog_permission_button1 = 2131231330;
			public static int dialog_permission_button2 = 2131231331;
			public static int dialog_permission_icon = 2131231334;
			public static int dialog_permission_title = 2131231335;
			public static int dialog_permission_txt_description = 2131231337;
			public static int home = 2131231378;
			public static int homeAsUp = 2131231379;
			public static int inputdialog_enum_row_caption = 2131231392;
			public static int inputdialog_enum_row_layout = 2131231393;
			public static int inputdialog_enum_row_subcaption = 2131231394;
			public static int inputdialog_enum_row_tick = 2131231395;
			public static int inputdialog_object_row_caption = 2131231396;
			public static int inputdialog_object_row_layout = 2131231397;
			public static int inputdialog_object_row_subcaption = 2131231398;
			public static int inputdialog_object_row_tick = 2131231399;
			public static int label = 2131231409;
			public static int left_drawer = 2131231413;
			public static int left_menu_text = 2131231418;
			public static int left_menu_txt_connection_state = 2131231419;
			public static int left_menu_txt_farm_name = 2131231420;
			public static int list_edit_row_boolean_desc = 2131231428;
			public static int list_edit_row_boolean_status = 2131231429;
			public static int list_edit_row_boolean_switch = 2131231430;
			public static int list_edit_row_boolean_title = 2131231431;
			public static int list_edit_row_default_imgright = 2131231433;
			public static int list_edit_row_default_maintext = 2131231434;
			public static int list_edit_row_default_status = 2131231435;
			public static int list_edit_row_default_title = 2131231436;
			public static int list_edit_row_string_imgright = 2131231437;
			public static int list_edit_row_string_status = 2131231439;
			public static int list_edit_row_string_text = 2131231440;
			public static int list_edit_row_string_text_display = 2131231441;
			public static int list_edit_row_string_title = 2131231442;
			/// <summary>
			/// LoginFragment.OnCreateView looks these up in login_view; login_lbl_server gets a
			/// click handler that opens the profile selector.
			/// </summary>
			public static int login_btn_login = 2131231454;
			public static int login_lbl_server = 2131231460;
			public static int login_lbl_version = 2131231462;
			public static int login_txt_password = 2131231465;
			public static int login_txt_server = 2131231466;
			public static int login_txt_username = 2131231467;
			public static int more = 2131231478;
			public static int password_input_btn_cancel = 2131231495;
			public static int password_input_btn_ok = 2131231496;
			public static int password_input_txt_password = 2131231497;
			public static int profile_editor_chk_saveauthentication = 2131231499;
			public static int profile_editor_lbl_displayname = 2131231500;
			public static int profile_editor_lbl_option = 2131231501;
			public static int profile_editor_lbl_password = 2131231502;
			public static int profile_editor_lbl_profile = 2131231503;
			public static int profile_editor_lbl_server = 2131231504;
			public static int profile_editor_lbl_username = 2131231505;
			public static int profile_editor_lyt_credentials = 2131231506;
			public static int profile_editor_txt_displayname = 2131231507;
			public static int profile_editor_txt_password = 2131231508;
			public static int profile_editor_txt_server = 2131231509;
			public static int profile_editor_txt_username = 2131231510;
			public static int profile_qr_scan = 2131231511;
			public static int profile_selector_btn_delete = 2131231512;
			public static int profile_selector_btn_edit = 2131231513;
			public static int profile_selector_lbl_noprofiles = 2131231514;
			public static int profile_selector_list = 2131231517;
			public static int profile_selector_radio_selection = 2131231518;
			public static int richedobjectactivity_recyclerview = 2131231525;
			public static int right_drawer = 2131231528;
			/// <summary>
			/// The switch in toggle rows, set from IsChecked on bind and toggled on a click.
			/// </summary>
			public static int right_menu_row_compoundview1 = 2131231531;
			/// <summary>
			/// The optional left icon; RightMenuSection sets it only when the row layout contains
			/// it.
			/// </summary>
			public static int right_menu_row_left_icon = 2131231534;
			public static int right_menu_row_text = 2131231536;
			public static int search_bar = 2131231549;
			public static int search_close_btn = 2131231551;
			public static int search_src_text = 2131231558;
			/// <summary>
			/// The label and current value of each settings row; setting_row_text1 is also the text
			/// view that the choices ArrayAdapter fills.
			/// </summary>
			public static int setting_row_text1 = 2131231565;
			public static int setting_row_text2 = 2131231566;
			public static int textView1 = 2131231656;
			public static int textView2 = 2131231657;
			public static int textView3 = 2131231658;
			public static int textView4 = 2131231659;
			public static int textView5 = 2131231660;
			public static int textView6 = 2131231661;
			public static int toast_left_icon = 2131231670;
			public static int toast_text = 2131231671;
			public static int toolbar = 2131231672;
			public static int txtMessage1 = 2131231689;
			public static int txtMessage2 = 2131231690;
			public static int wizard_btn_next = 2131231714;
			public static int wizard_btn_previous = 2131231715;
			public static int wizard_footer = 2131231716;
			public static int wizard_progress = 2131231717;
		}

		public partial class Layout
		{
			/// <summary>
			/// Layout ids, passed to LayoutInflater.Inflate and to ArrayAdapter as the row layout.
			/// </summary>
			public static int about_view = 2131427357;
			public static int app_title_bar = 2131427366;
			public static int base_activity_view = 2131427367;
			public static int dialog_permission = 2131427399;
			public static int grid_header_cell = 2131427416;
			public static int inputdialog_date = 2131427427;
			public static int inputdialog_datetime = 2131427428;
			public static int inputdialog_enum = 2131427429;
			public static int inputdialog_enum_row = 2131427430;
			public static int inputdialog_numericv2 = 2131427431;
			public static int inputdialog_object = 2131427432;
			public static int inputdialog_object_row = 2131427433;
			public static int left_menu = 2131427450;
			public static int left_menu_row_other = 2131427454;
			public static int left_menu_row_plugin = 2131427455;
			public static int list_edit_row_boolean = 2131427456;
			public static int list_edit_row_default = 2131427457;
			public static int list_edit_row_string = 2131427458;
			public static int list_header_row = 2131427459;
			/// <summary>
			/// Inflated by LoginFragment with attachToRoot false, since the fragment manager
			/// attaches the returned view itself.
			/// </summary>
			public static int login_view = 2131427467;
			public static int password_input_view = 2131427505;
			public static int profile_editor = 2131427535;
			public static int profile_editor_camera = 2131427536;
			public static int profile_selector = 2131427537;
			public static int profile_selector_empty_help_dialog = 2131427538;
			public static int profile_selector_list_row = 2131427540;
			public static int property_selection_list_row = 2131427546;
			public static int riched_object_activity = 2131427552;
			public static int riched_object_detail_error_list_row = 2131427553;
			/// <summary>
			/// The right menu's list screen, inflated by BaseRightMenuFragment.OnCreateView.
			/// </summary>
			public static int right_menu = 2131427555;
			/// <summary>
			/// Row layouts for the right menu (header, plain row, location row and toggle row),
			/// each tied to the RightMenuViewType its section reports.
			/// </summary>
			public static int right_menu_header_row = 2131427556;
			public static int right_menu_list_row = 2131427557;
			public static int right_menu_locations_list_row = 2131427559;
			public static int right_menu_toggle_list_row = 2131427562;
			/// <summary>
			/// The row of the settings choices dialog; its setting_row_text1 receives each choice
			/// text.
			/// </summary>
			public static int setting_list_row_twoline = 2131427572;
			/// <summary>
			/// Holds the five setting rows that Bind finds by id.
			/// </summary>
			public static int setting_view = 2131427573;
			public static int widget_toast = 2131427601;
			public static int wizard_wrapper_view = 2131427602;
		}

		public partial class Mipmap
		{
			/// <summary>
			/// The launcher icon, of the mipmap resource type.
			/// </summary>
			public static int ic_launcher = 2131492864;
		}

		public partial class Raw
		{
			/// <summary>
			/// A raw resource id, opened through the app's resources as a stream of the file's
			/// bytes.
			/// </summary>
			public static int new_alarm = 2131558400;
		}

		public partial class Style
		{
			/// <summary>
			/// Style resource ids, for calls that take a style, such as TextView.SetTextAppearance.
			/// </summary>
			public static int TextAppearance_Medium_Failed = 2131689472;
			public static int TextAppearance_Medium_Offline = 2131689473;
			public static int TextAppearance_Small_Failed = 2131689474;
			public static int TextAppearance_Small_Offline = 2131689475;
		}
	}
}
